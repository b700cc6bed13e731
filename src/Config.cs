using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace FennoRa.Model
{
    /// <summary>
    /// The program's settings, loaded once, on first use, from config.json beside the program.
    /// </summary>
    internal class Config
    {
        public static Config Instance { get; } = new Config();

        public ConfigData Data { get; }

        private Config()
        {
            var tOptions = new JsonSerializerOptions();
            tOptions.Converters.Add(new JsonStringEnumConverter());
            Data = JsonSerializer.Deserialize<ConfigData>(
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json")),
                tOptions);
        }
    }

    internal class ConfigData
    {
        /// <summary>
        /// The folder that holds the vendor tools; the .cmd scripts are written there.
        /// </summary>
        public string WorkspaceName { get; set; }

        /// <summary>
        /// The path of the BIOS image file to flash.
        /// </summary>
        public string BIOSVersion { get; set; }

        public UpdateMethod UpdateMethod { get; set; }
    }
}
