/*
 * Keeps a stack of context frames for nested scopes, where a nested scope shares its parent's
 * frame until the first write and only then pushes a copy of it. NestedScopeInternal pushes the
 * initial frame on its first call and later only raises the top frame's nesting count. Dispose on
 * the returned context lets the top frame either drop one nesting level or pop itself. Derived
 * classes must call Initialize in their constructor, and must enter a scope before Peek can
 * succeed; they hook into entering and leaving through the four virtual methods.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.ModelFramework.Services.Internal
{
	public class ModelContext<TContextFrame, TContext> : IDisposable
		where TContextFrame : ModelContext<TContextFrame, TContext>.ModelContextFrame
	{
		private List<TContextFrame> _contextStack;
		private TContextFrame _initialFrame;

		protected IDisposable NestedScopeInternal()
		{
			// _initialFrame is non-null only until the first call, so the outermost scope owns the
			// initial frame outright, with a nesting count of zero.
			if (_initialFrame != null)
			{
				//We are in the beginning.
				Push(_initialFrame);
				_initialFrame = null;
			}
			else
			{
				//We are inside the loop.
				PreEnterNestedScope();
				// No frame is pushed here: the nested scope reuses the top frame, and
				// CopyOnFirstWrite pushes a copy once something is written.
				var current = Peek();
				current.EnterNestedScope();
			}
			PostEnterNestedScope();
			return this;
		}

		protected virtual void PreEnterNestedScope()
		{
		}

		protected virtual void PostEnterNestedScope()
		{
		}

		protected virtual void PreLeaveNestedScope()
		{
		}

		protected virtual void PostLeaveNestedScope()
		{
		}

		public abstract class ModelContextFrame
		{
			private ModelContext<TContextFrame, TContext> _contextStack;

			internal abstract TContextFrame NewFrom(ModelContext<TContextFrame, TContext> contextStack,
													TContextFrame contextFrame);

			protected ModelContextFrame(ModelContext<TContextFrame, TContext> contextStack)
			{
				this._contextStack = contextStack;
			}

			private bool NeedsToCopyOnWrite
			{
				get { return NestingCount > 0; }
			}

			private int NestingCount { get; set; }

			#region NestedScope

			internal void EnterNestedScope()
			{
				NestingCount++;
			}

			internal void LeaveNestedScope()
			{
				_contextStack.PreLeaveNestedScope();
				// A positive count means this scope never wrote and still shares the frame, so
				// only the count is undone and the frame stays on the stack.
				if (NestingCount > 0)
				{
					//Inner most ModelContext foreach-frame
					NestingCount--;
					if (_contextStack.Count > 0)
					{
						_contextStack.PostLeaveNestedScope();
					}
				}
				else
				{
					//Outer most ModelContext foreach-frame - pop original frame
					_contextStack.Pop();
					if (_contextStack.Count > 0)
					{
						_contextStack.PostLeaveNestedScope();
					}
					_contextStack = null;
				}
			}

			#endregion NestedScope

			internal void CopyOnFirstWrite()
			{
				if (NeedsToCopyOnWrite)
				{
					// When reached from PushContextOnFirstWrite, this is the same frame; one
					// nesting level moves from it to the copy, which starts at zero and is
					// therefore popped when that scope is disposed.
					var parentFrame = _contextStack.Peek();
					if (parentFrame.NestingCount > 0)
					{
						parentFrame.NestingCount--;
					}
					var copiedFrame = NewFrom(_contextStack, parentFrame);
					_contextStack.Push(copiedFrame);
				}
			}

			internal bool IsReusedInNestedScope
			{
				get { return NestingCount > 0; }
			}
		}

		public int Count
		{
			get { return _contextStack.Count; }
		}

		protected void Initialize(TContextFrame initialContextFrame)
		{
			this._contextStack = new List<TContextFrame>();
			this._initialFrame = initialContextFrame;
		}

		protected TContextFrame Peek()
		{
			if (_contextStack.Count == 0)
			{
				throw new ArgumentException("Cannot peek an empty stack.");
			}
			return _contextStack[_contextStack.Count - 1];
		}

		protected TContextFrame PeekPrevious()
		{
			// Returns null when fewer than two frames exist.
			return _contextStack.Count > 1 ? _contextStack[_contextStack.Count - 2] : null;
		}

		protected TContextFrame PushContextOnFirstWrite()
		{
			var contextFrame = Peek();
			contextFrame.CopyOnFirstWrite();
			return Peek();
		}

		private void Push(TContextFrame frame)
		{
			_contextStack.Add(frame);
		}

		protected bool IsReusedInNestedScope
		{
			get
			{
				var current = Peek();
				return current.IsReusedInNestedScope;
			}
		}

		private void Pop()
		{
			if (_contextStack.Count == 0)
			{
				throw new ArgumentException("Cannot pop from an empty stack.");
			}
			_contextStack.RemoveAt(_contextStack.Count - 1);
		}

		protected static bool AreOfSameType(object left, object right)
		{
			// A null on either side counts as the same type.
			if (left == null || right == null)
			{
				return true;
			}
			return left.GetType().Equals(right.GetType());
		}

		public void Dispose()
		{
			if (Count > 0)
			{
				var current = Peek();
				current.LeaveNestedScope();
			}
		}
	}
}
