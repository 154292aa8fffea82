/*
 * Keeps a set of unique items that enumerates in insertion order. A dictionary maps each item to
 * its node in a linked list, so membership tests and removal need no scan, while the list supplies
 * the order for enumeration and CopyTo. Add and Remove update both structures together, and Count
 * reads the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;


// usage: OrderedSet<Type> set = new OrderedSet<Type> { ... };
public class OrderedSet<T> : IEnumerable, ICollection<T>, IEnumerable<T>
{
    private readonly IDictionary<T, LinkedListNode<T>> m_Dictionary;
    private readonly LinkedList<T> m_LinkedList;

    public OrderedSet()
        : this(EqualityComparer<T>.Default)
    {
    }

    public OrderedSet(IEqualityComparer<T> comparer)
    {
        m_Dictionary = new Dictionary<T, LinkedListNode<T>>(comparer);
        m_LinkedList = new LinkedList<T>();
    }

    /// <summary>
    /// This explicit interface version discards the result, so adding a duplicate through
    /// ICollection&lt;T&gt; is silently ignored.
    /// </summary>
    void ICollection<T>.Add(T item)
    {
        Add(item);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int Count
    {
        get { return m_Dictionary.Count; }
    }

    public virtual bool IsReadOnly
    {
        get { return m_Dictionary.IsReadOnly; }
    }

    public void Clear()
    {
        m_LinkedList.Clear();
        m_Dictionary.Clear();
    }

    public bool Remove(T item)
    {
        LinkedListNode<T> node;
        var found = m_Dictionary.TryGetValue(item, out node);
        if(!found)
            return false;
        m_Dictionary.Remove(item);
        m_LinkedList.Remove(node);
        return true;
    }

    public IEnumerator<T> GetEnumerator()
    {
        return m_LinkedList.GetEnumerator();
    }

    public bool Contains(T item)
    {
        return m_Dictionary.ContainsKey(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        m_LinkedList.CopyTo(array, arrayIndex);
    }

    public bool Add(T item)
    {
        // A duplicate is rejected and keeps its original position rather than moving to the end.
        if(m_Dictionary.ContainsKey(item))
            return false;
        var node = m_LinkedList.AddLast(item);
        m_Dictionary.Add(item, node);
        return true;
    }
}
