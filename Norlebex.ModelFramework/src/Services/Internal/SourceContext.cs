/*
 * Keeps a stack of frames, one per nested scope. Each frame holds the custom selector that applies
 * while a model node is read, plus an indent for trace output. Readers such as ModelNodeComparer
 * enter a scope for each node with NestedScope, may replace the selector for that node, and then
 * fetch properties with SourceCustomSelector. Reads go to the top frame through Peek, writes go
 * through PushContextOnFirstWrite, and the ModelContext base handles the frames themselves. The
 * context also gathers the names passed to AddMissingModelRelevantDeclaration into one set shared
 * by all scopes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Control;


namespace Norlebex.ModelFramework.Services.Internal
{
    /// <summary>
    /// Provides a top-down hierarchy context for reading a model. This context provides
    /// access to a source custom selector that can be translated from a parent node
    /// to one or more children.
    /// </summary>
    public class SourceContext : ModelContext<SourceContext.SourceContextFrame, ISourceContext>, ISourceContext
    {
        public class SourceContextFrame : ModelContextFrame
        {
            public SourceContextFrame(ModelContext<SourceContextFrame, ISourceContext> contextStack, ICustomSelector sourceCustomSelector)
                : base(contextStack)
            {
                SourceCustomSelector = sourceCustomSelector;
                // Starts empty, so the root frame traces without indentation; PostEnterNestedScope
                // lengthens it for each nested scope.
                TraceIndent = string.Empty;
            }

            /// <summary>
            /// The new frame takes over the selector and trace indent of the given frame, so it
            /// starts with the same state as that frame.
            /// </summary>
            internal override SourceContextFrame NewFrom(ModelContext<SourceContextFrame, ISourceContext> contextStack, SourceContextFrame contextFrame)
            {
                return new SourceContextFrame(contextStack, contextFrame.SourceCustomSelector) { TraceIndent = contextFrame.TraceIndent };
            }

            public ICustomSelector SourceCustomSelector { get; set; }
            internal string TraceIndent { get; set; }
        }

        private HashSet<string> _missingModelRelevantDeclarations;

        public SourceContext(SerializationParams serializationParams)
        {
            SerializationParams = serializationParams;
            // serializationParams must not be null, because its Selector seeds the root frame.
            Initialize(new SourceContextFrame(this, serializationParams.Selector));
        }

        public SourceContext(ICustomSelector customSelector)
        {
            // Leaves SerializationParams null; ModelNodeComparer uses this form with only a
            // selector.
            Initialize(new SourceContextFrame(this, customSelector));
        }

        /// <summary>
        /// Used for tracing.
        /// </summary>
        /// <param name="serializationParams"></param>
        /// <param name="traceStream"></param>
        public SourceContext(SerializationParams serializationParams, Stream traceStream)
        {
            // A null stream leaves TraceWriter null, which turns IsTracing off and makes Trace and
            // FlushTrace do nothing.
            if (traceStream != null)
            {
                // Lines are written as UTF-8 and stay buffered in the StreamWriter until
                // FlushTrace is called.
                TraceWriter = new StreamWriter(traceStream, Encoding.UTF8);
            }
            SerializationParams = serializationParams;
            Initialize(new SourceContextFrame(this, serializationParams.Selector));
        }

        /// <summary>
        /// ModelNodeComparer disposes the returned object through a using block around each node
        /// comparison.
        /// </summary>
        public IDisposable NestedScope(IModelNode nestedNode)
        {
            return NestedScopeInternal();
        }

        private StreamWriter TraceWriter { get; set; }

        internal void Trace(string traceMsg)
        {
            if (IsTracing)
            {
                // Each line gets the top frame's indent as prefix, so output from deeper scopes is
                // shifted further right.
                TraceWriter.WriteLine(TraceIndent + traceMsg);
            }
        }

        internal bool IsTracing
        {
            get
            {
                return TraceWriter != null;
            }
        }

        internal void FlushTrace()
        {
            if (IsTracing)
            {
                TraceWriter.Flush();
            }
        }

        private string TraceIndent
        {
            get
            {
                // With no frames on the stack the indent is empty, and Peek is not called.
                return Count == 0 ? string.Empty : Peek().TraceIndent;
            }
            set
            {
                PushContextOnFirstWrite().TraceIndent = value;
            }
        }

        protected override void PostEnterNestedScope()
        {
            base.PostEnterNestedScope();
            if (IsTracing)
            {
                // Adds two spaces per nesting level while tracing, so an indent of "  " becomes "
                // " at the next level; without tracing, the indents stay empty.
                TraceIndent = TraceIndent + "  ";
            }
        }



        public ICustomSelector SourceCustomSelector
        {
            get
            {
                return Peek().SourceCustomSelector;
            }
            set
            {
                PushContextOnFirstWrite().SourceCustomSelector = value;
            }
        }

        public bool SourceCustomSelectorChanged
        {
            get
            {
                // A scope reported as reused in a nested scope always counts as unchanged.
                if (IsReusedInNestedScope) return false;

                SourceContextFrame sourceContextFrame = Peek();
                SourceContextFrame previousSourceContextFrame = PeekPrevious();
                ICustomSelector sourceCustomSelector = sourceContextFrame.SourceCustomSelector;
                // At the root there is no previous frame, so the current selector is compared with
                // null.
                ICustomSelector previousSourceCustomSelector = previousSourceContextFrame == null ? null : previousSourceContextFrame.SourceCustomSelector;
                if (!AreOfSameType(sourceCustomSelector, previousSourceCustomSelector))
                {
                    return true;
                }

                // Being of the same type is not enough: the selectors must also match under
                // ModelNodeComparer.Compare.
                return !ModelNodeComparer.Compare(sourceCustomSelector, previousSourceCustomSelector);
            }
        }

        public void SetSourceCustomSelectorIfChanged(ICustomSelector candCustomSelector)
        {
            var sourceContextFrame = Peek();
            var customSelector = sourceContextFrame.SourceCustomSelector;
            // Because it writes only on a difference, an equal candidate never goes through
            // PushContextOnFirstWrite and the frame stack is left as it was.
            if (!AreOfSameType(customSelector, candCustomSelector) || !ModelNodeComparer.Compare(customSelector, candCustomSelector))
            {
                SourceCustomSelector = candCustomSelector;
            }
        }

        public IEnumerable<string> MissingModelRelevantDeclarations
        {
            get
            {
                LazyInitMissingModelRelevantDeclarations();
                // Returns the live set, not a copy; the first read creates an empty set, so
                // callers never get null.
                return _missingModelRelevantDeclarations;
            }
        }

        public void AddMissingModelRelevantDeclaration(string missingModelRelevantDeclaration)
        {
            LazyInitMissingModelRelevantDeclarations();
            // HashSet drops duplicates, so a name reported twice is kept once.
            _missingModelRelevantDeclarations.Add(missingModelRelevantDeclaration);
        }

        private void LazyInitMissingModelRelevantDeclarations()
        {
            if (_missingModelRelevantDeclarations == null)
            {
                _missingModelRelevantDeclarations = new HashSet<string>();
            }
        }

        /// <summary>
        /// Set only by the constructors that take SerializationParams; it is null after the
        /// selector-only constructor.
        /// </summary>
        public SerializationParams SerializationParams
        {
            get;
            private set;
        }

    }
}
