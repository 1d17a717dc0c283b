/*
 * Holds one process-wide flag, IsPending, readable and writable from anywhere.
 */
namespace peldador.NewToyWars
{
    public static class UnlockAdvisor
    {
        public static bool IsPending { get; set; }
    }
}
