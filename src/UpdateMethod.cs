/*
 * Lists the update methods AFU and FPT, with Unknown first so it is the default value.
 */
namespace FennoRa.Model
{
    public enum UpdateMethod
    {
        Unknown, AFU, FPT
    }
}
