/*
 * Stack pool: GetObject returns the last saved item, or else Generate, which yields default(T)
 * unless overridden.
 */
using System.Collections.Generic;

public class Pool<T>
{
    private Stack<T> objects = new Stack<T>();

    protected virtual T Generate()
    {
        return default(T);
    }

    public virtual T GetObject()
    {
        return objects.Count > 0 ? objects.Pop() : Generate();
    }

    public virtual void SaveObject(T obj)
    {
        objects.Push(obj);
    }

    public virtual void Destroy()
    {
        objects.Clear();
    }
}
