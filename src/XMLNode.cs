using System;
using System.Collections;

/// <summary>
/// Узел в XML-дереве.
/// </summary>
public class XMLNode : Hashtable
{
    /// <summary>
    /// Получение XML-списка.
    /// </summary>
    /// <param name="path"> путь к нужному списку, части пути разделяются символом '>',
    /// элементы в списках указываются их индексом </param>
    public XMLNodeList GetNodeList(string path)
    {
        return GetObject(path) as XMLNodeList;
    }

    /// <summary>
    /// Получение XML-узла.
    /// </summary>
    /// <param name="path"> путь к нужному узлу,</param>
    public XMLNode GetNode(string path)
    {
        return GetObject(path) as XMLNode;
    }

    /// <summary>
    /// Returns null when the path ends on a node or list, or when a key is missing.
    /// </summary>
    public string GetValue(string path)
    {
        return GetObject(path) as string;
    }

    /// <summary>
    /// Получение объекта по пути.
    /// </summary>
    private Object GetObject(string path)
    {
        // A path like "a>0>b" alternates key and index: a key that holds a list makes the next
        // step an index into it. A key step that gives anything other than a list ends the walk
        // and returns that value, even if steps remain.
        string[] subPath = path.Split('>');
        XMLNode node = this;

        XMLNodeList nodeList = null;
        bool inList = false;

        for (int i = 0; i < subPath.Length; i++)
        {
            Object value;
            if (inList == true)
            {
                // The step must be a number within the list, or Parse or the indexer throws.
                node = (XMLNode)nodeList[int.Parse(subPath[i])];
                value = node;
                inList = false;
            }
            else
            {
                value = node[subPath[i]];
                if (value is System.Collections.ArrayList)
                {
                    // Lists stored in the tree must be XMLNodeList instances; a plain ArrayList
                    // fails this cast.
                    nodeList = (XMLNodeList)(value as System.Collections.ArrayList);
                    inList = true;
                }
                else
                {
                    return value;
                }
            }
        }

        // A path ending on a list key returns the list itself.
        if (inList == true)
        {
            return nodeList;
        }

        return node;
    }
}

/// <summary>
/// Список XML-узлов
/// </summary>
public class XMLNodeList : ArrayList
{
    /// <summary>
    /// Удаляет последний узел из списка и возвращает его
    /// </summary>
    public XMLNode Pop()
	{
        XMLNode item = null;
        // On an empty list, index -1 throws.
        item = (XMLNode)this[Count - 1];
		Remove(item);
		return item;
	}

    /// <summary>
    /// Добавляет узел в конец списка
    /// </summary>
	/// <param name="item">xml node</param>
	public int Push(XMLNode item)
	{
		Add(item);
		// Returns the new count, not the index of the added item.
		return Count;
	}
}
