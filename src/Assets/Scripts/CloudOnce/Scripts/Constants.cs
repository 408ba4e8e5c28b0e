/*
 * Three persistence modes, backed by a short: latest, highest and lowest.
 */
namespace CloudOnce
{
    public enum PersistenceType : short
    {
        Latest  = 0,
        Highest = 1,
        Lowest  = 2
    }
}
