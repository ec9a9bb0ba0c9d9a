// Replacement for the DejaVu undo/redo library: only the members DiagramLib calls, written from its callers.
using System.Collections;
using System.Collections.Generic;

namespace DejaVu.Collections.Generic
{
    /// <summary>
    /// A list whose changes inside an open command are undone and redone with it. The state kept
    /// per command is a copy of the item references, the items themselves are not cloned.
    /// </summary>
    public class UndoRedoList<T> : IList<T>, IUndoRedoMember
    {
        private readonly List<T> _list = new List<T>();

        public T this[int index]
        {
            get { return _list[index]; }
            set
            {
                UndoRedoManager.BeforeChange(this);
                _list[index] = value;
            }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            UndoRedoManager.BeforeChange(this);
            _list.Add(item);
        }

        public void AddRange(IEnumerable<T> items)
        {
            UndoRedoManager.BeforeChange(this);
            _list.AddRange(items);
        }

        public void Insert(int index, T item)
        {
            UndoRedoManager.BeforeChange(this);
            _list.Insert(index, item);
        }

        public bool Remove(T item)
        {
            UndoRedoManager.BeforeChange(this);
            return _list.Remove(item);
        }

        public void RemoveAt(int index)
        {
            UndoRedoManager.BeforeChange(this);
            _list.RemoveAt(index);
        }

        public void Clear()
        {
            UndoRedoManager.BeforeChange(this);
            _list.Clear();
        }

        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        public int IndexOf(T item)
        {
            return _list.IndexOf(item);
        }

        public T[] ToArray()
        {
            return _list.ToArray();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public List<T>.Enumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        object IUndoRedoMember.GetState()
        {
            return _list.ToArray();
        }

        void IUndoRedoMember.SetState(object state)
        {
            _list.Clear();
            _list.AddRange((T[])state);
        }
    }
}
