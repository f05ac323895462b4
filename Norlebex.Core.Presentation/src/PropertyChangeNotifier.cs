using System;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core.Presentation.Internal;

namespace Norlebex.Core.Presentation {
	/// <summary>
	/// Implements the notifier for a property change based on a <see cref="Binding"/>.
	/// </summary>
	/// <remarks>Uses an intermediate weak reference in order to do not create a hard reference to the source.</remarks>
	public sealed class PropertyChangeNotifier : DependencyObject, IDisposable {
		private readonly WeakReference _weakControlReference;
		private readonly EventHandler _valueChangedHandler;

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyChangeNotifier"/> class.
		/// </summary>
		/// <param name="control">The control as source object.</param>
		/// <param name="propertyName">Name of the property to be observed.</param>
		/// <param name="valueChangedHandler">Handler to be executed when the value changes.</param>
		/// <remarks>The <paramref name="control"/> is stored as <see cref="WeakReference"/>.</remarks>
		public PropertyChangeNotifier(DependencyObject control, string propertyName, EventHandler valueChangedHandler)
			: this(control, new PropertyPath(propertyName), valueChangedHandler) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyChangeNotifier"/> class.
		/// </summary>
		/// <param name="control">The control to be observed.</param>
		/// <param name="propertyPath">The property path.</param>
		/// <param name="valueChangedHandler">Handler to be executed when the value changes.</param>
		/// <remarks>The <paramref name="control"/> is stored as <see cref="WeakReference"/>.</remarks>
		public PropertyChangeNotifier(DependencyObject control, PropertyPath propertyPath, EventHandler valueChangedHandler) {
			Guard.ArgumentNotNull(control, "control");
			Guard.ArgumentNotNull(propertyPath, "propertyPath");
			_valueChangedHandler = Guard.ArgumentNotNull(valueChangedHandler, "valueChangedHandler");

			// This is the only reference this class stores to the control, so the notifier never
			// prevents the control from being collected.
			_weakControlReference = new WeakReference(control);

			// The binding's source is the control itself, held through WPF's binding machinery
			// rather than a field. The converter turns each value into a weak reference so the
			// bound value does not keep the target of the property alive either.
			Binding binding = new Binding {
				Source = control,
				Path = propertyPath,
				Mode = BindingMode.OneWay,
				Converter = DefaultObjectToWeakReferenceConverter
			};
			BindingOperations.SetBinding(this, WeakParameterValueProperty, binding);
		}

		/// <summary>
		/// Gets the property source.
		/// </summary>
		/// <value>The property source.</value>
		public DependencyObject PropertySource {
			get {
				if (!_weakControlReference.IsAlive) {
					return (null);
				}
				// The target can be collected between the IsAlive check and this read, so callers
				// must still expect null.
				return (_weakControlReference.Target as DependencyObject);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is monitoring a valid control.
		/// </summary>
		/// <value><c>true</c> if this instance is monitoring a valid control; otherwise, <c>false</c>.</value>
		public bool IsAlive {
			get { return (_weakControlReference.IsAlive); }
		}

		/// <summary>
		/// Determines whether this instance matches the registration for given source object and the specified value changed handler.
		/// </summary>
		/// <param name="sourceObject">The source object.</param>
		/// <param name="valueChangedHandler">The value changed handler.</param>
		/// <returns>
		///   <c>true</c> if the is matching; otherwise, <c>false</c>.
		/// </returns>
		public bool MatchesRegistration(DependencyObject sourceObject, EventHandler valueChangedHandler) {
			// Comparison is by reference for the source and by delegate equality for the handler.
			// A null source never matches, even after the control has been collected.
			return (sourceObject != null
					&& (PropertySource == sourceObject)
					&& (valueChangedHandler == _valueChangedHandler));
		}

		private static readonly ObjectToWeakReferenceConverter DefaultObjectToWeakReferenceConverter = new ObjectToWeakReferenceConverter();

		/// <summary>
		/// This property is private, so the only way it is set is through the binding from the
		/// constructor. Every change of the observed value replaces the weak reference and raises
		/// the callback.
		/// </summary>
		private static readonly DependencyProperty WeakParameterValueProperty =
			DependencyProperty.Register(
				"WeakParameterValue",
				typeof(object),
				typeof(PropertyChangeNotifier),
				new FrameworkPropertyMetadata(null, OnWeakParameterValueChanged)
			);

		private static void OnWeakParameterValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			PropertyChangeNotifier notifier = (PropertyChangeNotifier) d;
			// The sender is the current PropertySource, which may be null if the control has
			// already been collected.
			notifier._valueChangedHandler(notifier.PropertySource, EventArgs.Empty);
		}

		/// <summary>
		///   Releases the binding to the observed property.
		/// </summary>
		public void Dispose() {
			// After the binding is cleared no further callbacks arrive. The instance is not
			// reusable, because the binding is set only in the constructor.
			BindingOperations.ClearBinding(this, WeakParameterValueProperty);
		}
	}
}
