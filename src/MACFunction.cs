/*
 * Lists the MAC function kinds, with Unknown first so it is the default value.
 */
namespace FennoRa.Model
{
    public enum MACFunction
    {
        Unknown, NIC, BDF
    }
}
