// Replacement for the DejaVu undo/redo library: only the members DiagramLib calls, written from its callers.
namespace DejaVu
{
    /// <summary>
    /// A value whose changes inside an open command are undone and redone with it. Only the
    /// value (for classes the reference) is kept, nothing is cloned.
    /// </summary>
    public class UndoRedo<T> : IUndoRedoMember
    {
        private T _value;

        public UndoRedo()
        {
        }

        public UndoRedo(T value)
        {
            _value = value;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                UndoRedoManager.BeforeChange(this);
                _value = value;
            }
        }

        object IUndoRedoMember.GetState()
        {
            return _value;
        }

        void IUndoRedoMember.SetState(object state)
        {
            _value = (T)state;
        }
    }
}
