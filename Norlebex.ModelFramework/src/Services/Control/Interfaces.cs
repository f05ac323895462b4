using System;
using System.Collections.Generic;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Conflicts;

namespace Norlebex.ModelFramework.Services.Control
{
    /// <summary>
    /// Turns a model hint into a selector. Problems are reported into the given conflict list.
    /// </summary>
    public delegate ICustomSelector InterpretCustomSelector(IModelHint modelHint, IConflictList conflicts);

    /// <summary>
    /// Source of a configuration run; BeginRead and EndRead bracket the reading.
    /// </summary>
    public interface IConfigurationSource
    {
        /// <summary>
        /// Called before reading.
        /// </summary>
        void BeginRead(ISourceContext context);
        /// <summary>
        /// Called after reading.
        /// </summary>
        void EndRead(ISourceContext context);
    }

    /// <summary>
    /// Target of a configuration run; BeginWrite and EndWrite bracket the writing.
    /// </summary>
    public interface IConfigurationTarget
    {
        /// <summary>
        /// Called before writing.
        /// </summary>
        void BeginWrite(ITargetContext context);
        /// <summary>
        /// Called after writing completes.
        /// </summary>
        void EndWrite(ITargetContext context);
    }

    /// <summary>
    /// Maps keys between source and target; the out flag tells the caller whether to record the
    /// translation as a conflict.
    /// </summary>
    public interface ICustomKeyTranslator
    {
        /// <summary>
        /// Translate arbitrary keys. paramName is the optional app side name of the part field.
        /// </summary>
        IKey TranslateKey(string paramName, IKey key, out bool reportAsConflict);
    }

    /// <summary>
    /// Implemented by parts that adapt the selector passed down from their parent.
    /// </summary>
    public interface ICustomSelectorAware
    {
        /// <summary>
        /// Translate selector into something analyzable by the target
        /// </summary>
        ICustomSelector TranslateCustomSelector(ICustomSelector parentCustomSelector);
        
        /// <summary>
        /// Translate selector into something useful for the current tool (configurer, serializer, defaulter)
        /// </summary>
        /// <returns>Null if selector could not be interpreted, otherwise interpreted custom selector</returns>
        ICustomSelector InterpretCustomSelector(IModelHint modelHint, IConflictList conflicts);
    }

    /// <summary>
    /// Extended interface for config targets that wish to be notified about exceptions
    /// that occur during the configurer run.
    /// </summary>
    public interface IExceptionAwareConfigurationTarget: IConfigurationTarget
    {
        /// <summary>
        /// Called when an exception is raised during a running configuration.
        /// This method still gives the configuration target the opportunity to
        /// finish the configuration run or to abort it (to be consistent with IConfigurationTarget.Write)
        /// by returning <c>true</c> for succesful completition or <c>false</c> to indicate a failed
        /// configuration run. Note that returning <c>true</c> will not stop the original exception from
        /// being re-thrown by the configuration source!
        /// The method is not required to handle or swallow the exception, but rather the option to
        /// react on the exception and properly finalize the configuration target before the exception
        /// gets rethrown.
        /// The method should not cause an exception itself, e.g. it should caller be careful when 
        /// trying to recover from within this method!
        /// </summary>
        /// <param name="context">The target context implementation from the configuration run</param>
        /// <param name="ex">The exception raised causing the target to be notified about this incident</param>
        /// <returns>true if the post processing steps on the target were completed successfully (i.e. the configuration run succeded)</returns>
        bool ExceptionalEndWrite(ITargetContext context, Exception ex);
    }

    /// <summary>
    /// Stack of context frames used while walking the tree.
    /// </summary>
    public interface IModelFrameworkContext<TContextFrame>
    {
        /// <summary>
        /// Puts a frame on top of the stack.
        /// </summary>
        TContextFrame Push(TContextFrame frame);
        /// <summary>
        /// Removes the top frame and returns it.
        /// </summary>
        TContextFrame Pop();
        /// <summary>
        /// Returns the top frame without removing it.
        /// </summary>
        TContextFrame Peek();
    }

    /// <summary>
    /// Context given to a configuration source during reading.
    /// </summary>
    public interface ISourceContext
    {
        /// <summary>
        /// Selector that the source applies to its properties.
        /// </summary>
        ICustomSelector SourceCustomSelector { get; }
    }

    /// <summary>
    /// Context given to a configuration target during writing.
    /// </summary>
    public interface ITargetContext
    {
        /// <summary>
        /// May be adapted in case of ICustomSelectorAware ITargetContexts 
        /// </summary>
        ICustomSelector TargetCustomSelector { get; set; }
        /// <summary>
        /// Conflicts collected so far in the run.
        /// </summary>
        IConflictList Conflicts { get; }
        /// <summary>
        /// The tool that is running: configurer, serializer or defaulter.
        /// </summary>
        ModelFrameworkTool CurrentlyRunningTool { get; }

        /// <summary>
        /// Free-form data shared within a run, keyed by name.
        /// </summary>
        IDictionary<string, object> CustomDataDictionary { get; }
    }

    /// <summary>
    /// Identifies the tool performing a run.
    /// </summary>
    public enum ModelFrameworkTool
    {
        /// <summary>
        /// Applies configuration to a target.
        /// </summary>
        Configurer = 0,
        /// <summary>
        /// Performs serialization.
        /// </summary>
        Serializer = 1,
        /// <summary>
        /// Applies default values.
        /// </summary>
        Defaulter = 2
    }
}
