namespace Norlebex.ModelFramework.Services.Internal
{
  using System.Collections.Generic;
  using Norlebex.ModelFramework.Services.Control;

  /// <summary>
  /// Implementing a Stack data structure. A type safe collection of <typeparamref name="TContextFrame"/>
  /// with last-in-first-out data structure.
  /// Marked by the <typeparamref name="TContextFrame"/> type, which just describes the stack behaviour. (like marker interface)
  /// </summary>
  /// <typeparam name="TContextFrame">The type which instances can be pushed on the stack.</typeparam>
  public class ModelFrameworkContext<TContextFrame> : IModelFrameworkContext<TContextFrame>
  {
    /// <summary>
    /// A last-in-first-out stack of context frames. Pop and Peek on an empty stack throw
    /// InvalidOperationException from Stack&lt;T&gt;.
    /// </summary>
    private readonly Stack<TContextFrame> _contextStack;

    protected ModelFrameworkContext()
    {
      this._contextStack = new Stack<TContextFrame>();
    }

    /// <summary>
    /// Returns the pushed frame so callers can push and keep a reference in one expression.
    /// </summary>
    public TContextFrame Push(TContextFrame frame)
    {
      this._contextStack.Push(frame);
      return frame;
    }

    public TContextFrame Pop()
    {
      return this._contextStack.Pop();
    }

    public TContextFrame Peek()
    {
      return this._contextStack.Peek();
    }
  }
}
