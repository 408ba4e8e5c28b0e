// Stands in for CloudOnce's CloudOnce.Internal.PersistentValue<T>, the base of the cloud preference types
// (CloudBool, CloudInt...) in src/Assets/CloudOnce/Scripts/CloudOnceValues.cs. Nothing uses them; a
// value kept in memory is enough.
namespace CloudOnce.Internal
{
    public abstract class PersistentValue<T>
    {
        public T Value { get; set; }
    }
}
