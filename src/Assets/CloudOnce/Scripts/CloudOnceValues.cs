/*
 * Closed wrappers of the generic persistent value, one each for bool, DateTime, decimal, double,
 * float, int, long and string; none adds members.
 */
using System;

namespace CloudOnce.CloudPrefs
{
    public sealed class CloudBool : Internal.PersistentValue<bool>
    {
    }

    public class CloudDateTime : Internal.PersistentValue<DateTime>
    {
    }

    public sealed class CloudDecimal : Internal.PersistentValue<Decimal>
    {
    }

    public sealed class CloudDouble : Internal.PersistentValue<double>
    {
    }

    public sealed class CloudFloat : Internal.PersistentValue<float>
    {
    }

    public sealed class CloudInt : Internal.PersistentValue<int>
    {
    }

    public sealed class CloudLong : Internal.PersistentValue<long>
    {
    }

    public sealed class CloudString : Internal.PersistentValue<string>
    {
    }
}
