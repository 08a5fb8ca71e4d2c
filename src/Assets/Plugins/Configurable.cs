using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Abstract class of data with a name
/// </summary>
public abstract class Nameable
{
    /// <summary>
    /// Serialized as the name attribute, and also the key that every Configuration stores the item
    /// under.
    /// </summary>
    [XmlAttribute("name")]
    public string mName;
    public string Name { get { return mName; } }

    public Nameable(string pName)
    {
        mName = pName;
    }
}

/// <summary>
/// Structure of configuration files
/// </summary>
/// <typeparam name="T">Data type</typeparam>
public class Configuration<T> : IEnumerable<T>, ICollection<T>, IEnumerable where T : Nameable
{
    [XmlIgnore]
    public IDictionary<string, T> mDictionary;
    public Configuration() { mDictionary = new Dictionary<string, T>(); }

    protected ICollection<T> Config { get { return this.mDictionary.Values; } }
    protected ICollection<string> ConfigNames { get { return this.mDictionary.Keys; } }
    /// <summary>
    /// Throws KeyNotFoundException for an unknown name; check with ContainsKey first.
    /// </summary>
    public T this[string name] { get { return this.mDictionary[name]; } }

    /// <summary>
    /// Items are keyed by Name, so a duplicate name throws on Add, and a null name throws as well.
    /// </summary>
    public virtual void Add(T pData)
    {
        this.mDictionary.Add(pData.Name, pData);
    }
    public virtual bool Remove(T pData)
    {
        return this.mDictionary.Remove(pData.Name);
    }
    public virtual bool Contains(T pData)
    {
        return this.mDictionary.ContainsKey(pData.Name);
    }
    public virtual bool ContainsKey(string pKey)
    {
        return this.mDictionary.ContainsKey(pKey);
    }
    /// <summary>
    /// Always throws, so anything that copies through ICollection&lt;T&gt;.CopyTo fails on this
    /// type.
    /// </summary>
    public virtual void CopyTo(T[] BusinessObjectArray, int index)
    {
        throw new Exception("This Method is not valid for this implementation.");
    }
    public virtual void Clear()
    {
        this.mDictionary.Clear();
    }

    public int Count { get { return this.mDictionary.Count; } }
    public virtual bool IsReadOnly { get { return this.mDictionary.IsReadOnly; } }
    /// <summary>
    /// Enumerates the dictionary values, whose order is not guaranteed to match insertion or file
    /// order.
    /// </summary>
    public virtual IEnumerator<T> GetEnumerator()
    {
        return this.mDictionary.Values.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.mDictionary.Values.GetEnumerator();
    }
}

/// <summary>
/// Structure of configuration files, but with parent accessible
/// </summary>
/// <typeparam name="T">Data type</typeparam>
/// <typeparam name="U">Data type of parent</typeparam>
public class LinkedConfiguration<T, U> : Configuration<T> where T : Linkable<U>
{
    [XmlIgnore]
    private U mDataParent;
    public LinkedConfiguration(U pParent) { mDataParent = pParent; }

    public override void Add(T pData)
    {
        // Parent is assigned only after the add succeeds, so a rejected duplicate keeps its old
        // Parent.
        base.Add(pData);
        pData.Parent = mDataParent;
    }
}

/// <summary>
/// Structure about link to a parent (subconfig)
/// </summary>
/// <typeparam name="T">Data type of parent</typeparam>
public abstract class Linkable<T> : Nameable
{
    /* Data parent */
    [XmlIgnore]
    public T Parent;

    /// <summary>
    /// Parent is not serialized; it stays at its default until a LinkedConfiguration adds the item.
    /// </summary>
    public Linkable(string pName) : base(pName)
    {
        Parent = default(T);
    }
}
