// Replacement for the DejaVu undo/redo library: only the members DiagramLib calls, written from its callers.
using System;
using System.Collections.Generic;

namespace DejaVu
{
    /// <summary>
    /// What has just happened when CommandDone is raised.
    /// </summary>
    public enum CommandDoneType
    {
        Commit,
        Undo,
        Redo
    }

    public class CommandDoneEventArgs : EventArgs
    {
        public readonly CommandDoneType CommandDoneType;

        public CommandDoneEventArgs(CommandDoneType type)
        {
            CommandDoneType = type;
        }
    }

    /// <summary>
    /// An undoable member (UndoRedo value or UndoRedoList): it hands out its state and takes it
    /// back on rollback, undo and redo.
    /// </summary>
    internal interface IUndoRedoMember
    {
        object GetState();
        void SetState(object state);
    }

    /// <summary>
    /// One command: for each member changed in it, the state before the first change and (once
    /// committed) the state after the command.
    /// </summary>
    public class UndoRedoCommand : IDisposable
    {
        internal class Change
        {
            public object OldState;
            public object NewState;
        }

        internal readonly string Caption;
        internal readonly bool Visible;
        internal readonly UndoRedoCommand Parent;
        internal readonly Dictionary<IUndoRedoMember, Change> Changes = new Dictionary<IUndoRedoMember, Change>();
        internal bool Closed;

        internal UndoRedoCommand(string caption, bool visible, UndoRedoCommand parent)
        {
            Caption = caption;
            Visible = visible;
            Parent = parent;
        }

        /// <summary>
        /// Ends the command; without a Commit before, its changes are rolled back.
        /// </summary>
        public void Dispose()
        {
            if (!Closed)
                UndoRedoManager.Rollback(this);
        }

        internal void Undo()
        {
            foreach (KeyValuePair<IUndoRedoMember, Change> c in Changes)
                c.Key.SetState(c.Value.OldState);
        }

        internal void Redo()
        {
            foreach (KeyValuePair<IUndoRedoMember, Change> c in Changes)
                c.Key.SetState(c.Value.NewState);
        }
    }

    /// <summary>
    /// Process-wide undo/redo history. Changes to undoable members while a command is open are
    /// recorded in it; without an open command they take effect unrecorded.
    /// </summary>
    public static class UndoRedoManager
    {
        private static UndoRedoCommand current;
        private static readonly Stack<UndoRedoCommand> undoStack = new Stack<UndoRedoCommand>();
        private static readonly Stack<UndoRedoCommand> redoStack = new Stack<UndoRedoCommand>();

        public static event EventHandler<CommandDoneEventArgs> CommandDone;

        /// <summary>
        /// Opens a command that becomes one undo step on Commit.
        /// </summary>
        public static UndoRedoCommand Start(string caption)
        {
            current = new UndoRedoCommand(caption, true, current);
            return current;
        }

        /// <summary>
        /// Opens a command whose changes make no undo step of their own: on Commit they join the
        /// last undo step, or stay unrecorded when there is none.
        /// </summary>
        public static UndoRedoCommand StartInvisible(string caption)
        {
            current = new UndoRedoCommand(caption, false, current);
            return current;
        }

        /// <summary>
        /// Commits the innermost open command. A nested command joins the one around it.
        /// </summary>
        public static void Commit()
        {
            UndoRedoCommand cmd = current;
            if (cmd == null)
                return;
            cmd.Closed = true;
            current = cmd.Parent;
            foreach (KeyValuePair<IUndoRedoMember, UndoRedoCommand.Change> c in cmd.Changes)
                c.Value.NewState = c.Key.GetState();

            if (cmd.Parent != null)
            {
                Merge(cmd.Parent, cmd);
                return;
            }
            if (cmd.Visible)
            {
                if (cmd.Changes.Count > 0)
                {
                    undoStack.Push(cmd);
                    redoStack.Clear();
                }
            }
            else if (undoStack.Count > 0)
            {
                Merge(undoStack.Peek(), cmd);
            }
            OnCommandDone(CommandDoneType.Commit);
        }

        public static bool CanUndo
        {
            get { return undoStack.Count > 0; }
        }

        public static bool CanRedo
        {
            get { return redoStack.Count > 0; }
        }

        public static void Undo()
        {
            if (undoStack.Count == 0)
                return;
            UndoRedoCommand cmd = undoStack.Pop();
            cmd.Undo();
            redoStack.Push(cmd);
            OnCommandDone(CommandDoneType.Undo);
        }

        public static void Redo()
        {
            if (redoStack.Count == 0)
                return;
            UndoRedoCommand cmd = redoStack.Pop();
            cmd.Redo();
            undoStack.Push(cmd);
            OnCommandDone(CommandDoneType.Redo);
        }

        public static void ClearHistory()
        {
            undoStack.Clear();
            redoStack.Clear();
        }

        /// <summary>
        /// Called by an undoable member before it changes: the first change in the open command
        /// keeps the member's old state.
        /// </summary>
        internal static void BeforeChange(IUndoRedoMember member)
        {
            if (current != null && !current.Changes.ContainsKey(member))
                current.Changes.Add(member, new UndoRedoCommand.Change { OldState = member.GetState() });
        }

        internal static void Rollback(UndoRedoCommand cmd)
        {
            // Commands opened inside this one and left open are rolled back with it.
            while (current != null && current != cmd)
            {
                current.Closed = true;
                current.Undo();
                current = current.Parent;
            }
            cmd.Closed = true;
            cmd.Undo();
            current = cmd.Parent;
        }

        // Adds the changes of a committed command to another one; a member already there keeps
        // its older state and takes the newer one.
        private static void Merge(UndoRedoCommand target, UndoRedoCommand cmd)
        {
            foreach (KeyValuePair<IUndoRedoMember, UndoRedoCommand.Change> c in cmd.Changes)
            {
                UndoRedoCommand.Change existing;
                if (target.Changes.TryGetValue(c.Key, out existing))
                    existing.NewState = c.Value.NewState;
                else
                    target.Changes.Add(c.Key, c.Value);
            }
        }

        private static void OnCommandDone(CommandDoneType type)
        {
            if (CommandDone != null)
                CommandDone(null, new CommandDoneEventArgs(type));
        }
    }
}
