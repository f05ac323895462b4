/*
 * Tracks the target custom selector and the range of conflicts that belongs to the current nested
 * scope, on top of the copy-on-write frame stack of ModelContext. Each frame holds a selector and
 * a conflict start index and count. The setters go through PushContextOnFirstWrite, so a nested
 * scope that changes a value gets its own frame while the outer frame keeps its values. The enter
 * and leave hooks move the start index past conflicts already recorded and pass the range to the
 * conflict list with SetScope. NestedScope must be entered before any selector or scope value is
 * read, since Peek throws on an empty stack.
 */
using System;
using System.Collections.Generic;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Conflicts;
using Norlebex.ModelFramework.Services.Control;

namespace Norlebex.ModelFramework.Services.Internal
{
	public class TargetContext : ModelContext<TargetContext.TargetContextFrame, ITargetContext>, ITargetContext
	{
		public class TargetContextFrame : ModelContextFrame
		{
			public TargetContextFrame(ModelContext<TargetContextFrame, ITargetContext> contextStack,
									  ICustomSelector targetCustomSelector,
									  int scopeConflictStartIndex,
									  int scopeConflictCount)
				: base(contextStack)
			{
				this.TargetCustomSelector = targetCustomSelector;
				this.ScopeConflictStartIndex = scopeConflictStartIndex;
				this.ScopeConflictCount = scopeConflictCount;
			}

			internal override TargetContextFrame NewFrom(ModelContext<TargetContextFrame, ITargetContext> contextStack,
				TargetContextFrame contextFrame)
			{
				// Copies all three values into a fresh frame whose nesting count starts at zero.
				return new TargetContextFrame(contextStack, contextFrame.TargetCustomSelector, contextFrame.ScopeConflictStartIndex, contextFrame.ScopeConflictCount);
			}

			public ICustomSelector TargetCustomSelector { get; set; }

			public int ScopeConflictStartIndex { get; set; } //Inclusive

			public int ScopeConflictCount { get; set; }
		}

		private readonly ConflictList _conflicts;
		private readonly InterpretCustomSelector _interpretCustomSelector;

		public TargetContext(ICustomSelector targetCustomSelector, ModelFrameworkTool currentlyRunningTool)
		{
			ModelFrameworkGuard.ArgumentNotNull(targetCustomSelector, "targetCustomSelector");

			this.CurrentlyRunningTool = currentlyRunningTool;
			this._conflicts = new ConflictList();

			this.Initialize(new TargetContextFrame(this, targetCustomSelector, 0, 0));
		}

		public TargetContext(InterpretCustomSelector interpretCustomSelector, ModelFrameworkTool currentlyRunningTool)
		{
			ModelFrameworkGuard.ArgumentNotNull(interpretCustomSelector, "interpretCustomSelector");

			CurrentlyRunningTool = currentlyRunningTool;
			_conflicts = new ConflictList();
			_interpretCustomSelector = interpretCustomSelector;

			Initialize(new TargetContextFrame(this, null, 0, 0));
		}

		#region NestedScope

		public IDisposable NestedScope()
		{
			return NestedScopeInternal();
		}

		public ICustomSelector InterpretSourceCustomSelector(IModelHint customSelector)
		{
			return _interpretCustomSelector(customSelector, _conflicts);
		}

		public ICustomSelector TargetCustomSelector
		{
			get { return Peek().TargetCustomSelector; }
			set { PushContextOnFirstWrite().TargetCustomSelector = value; }
		}

		private IDictionary<string, object> _customDataDict;

		public IDictionary<string, object> CustomDataDictionary
		{
			// Created on first access and shared by every frame, not copied per scope.
			get { return _customDataDict ?? (_customDataDict = new Dictionary<string, object>()); }
		}

		public bool TargetCustomSelectorChanged
		{
			get
			{
				// A frame still shared with an open nested scope has not been written in that
				// scope, so nothing can have changed.
				if (IsReusedInNestedScope)
				{
					return false;
				}
				var original = Peek();
				var previous = PeekPrevious();
				var origCandCustomSelector = original.TargetCustomSelector;
				var prevCandCustomSelector = previous == null ? null : previous.TargetCustomSelector;
				if (!AreOfSameType(origCandCustomSelector, prevCandCustomSelector))
				{
					return true;
				}

				// When the types match, defer to ModelNodeComparer over both selectors cast to
				// model hints.
				return !ModelNodeComparer.Compare((IModelHint)origCandCustomSelector, (IModelHint)prevCandCustomSelector);
			}
		}

		public void SetTargetCustomSelectorIfChanged(ICustomSelector candCustomSelector)
		{
			var original = Peek();
			var origCandCustomSelector = original.TargetCustomSelector;
			if (!AreOfSameType(origCandCustomSelector, candCustomSelector) ||
				!ModelNodeComparer.Compare((IModelHint)origCandCustomSelector, (IModelHint)candCustomSelector))
			{
				// Writing only on a difference keeps an equal selector from pushing a copied
				// frame.
				TargetCustomSelector = candCustomSelector;
			}
		}

		private int ScopeConflictStartIndex
		{
			get { return Peek().ScopeConflictStartIndex; }
			set { PushContextOnFirstWrite().ScopeConflictStartIndex = value; }
		}

		private int ScopeConflictCount
		{
			get { return Peek().ScopeConflictCount; }
			set { PushContextOnFirstWrite().ScopeConflictCount = value; }
		}

		#endregion NestedScope

		public IConflictList Conflicts
		{
			get { return _conflicts; }
		}

		public ModelFrameworkTool CurrentlyRunningTool { get; private set; }

		protected override void PreEnterNestedScope()
		{
			base.PreEnterNestedScope();
			// This runs before the top frame's nesting count rises, so the write goes to the outer
			// frame itself unless that frame is already shared.
			if (_conflicts.Count > 0)
			{
				ScopeConflictCount = _conflicts.Count;
			}
		}

		protected override void PostEnterNestedScope()
		{
			base.PostEnterNestedScope();
			// Example: start 0 with count 3 becomes start 3 and count 0. If the frame is shared,
			// the first write pushes a copy that holds the new range, and the outer frame keeps 0
			// and 3.
			if (ScopeConflictCount > 0)
			{
				ScopeConflictStartIndex += ScopeConflictCount;
				ScopeConflictCount = 0;
			}
			_conflicts.SetScope(ScopeConflictStartIndex, ScopeConflictCount);
		}

		protected override void PostLeaveNestedScope()
		{
			base.PostLeaveNestedScope();
			if (_conflicts.Count > 0)
			{
				// This runs after the inner frame was popped or its count undone, so the current
				// conflicts are added to the outer frame's count before the range is passed on.
				ScopeConflictCount += _conflicts.Count;
			}
			_conflicts.SetScope(ScopeConflictStartIndex, ScopeConflictCount);
		}
	}
}
