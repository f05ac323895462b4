using System;

namespace Norlebex.Core
{
	// ReSharper disable RedundantNameQualifier
	[global::System.AttributeUsage(global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class StringFormatMethodAttribute : global::System.Attribute
	{
		/// <param name="formatParameterName">Specifies which parameter of an annotated method should be treated as format-string</param>
		public StringFormatMethodAttribute(string formatParameterName)
		{
			// The parameter is named by string, so renaming the format parameter without updating
			// this argument silently breaks the link.
			this.FormatParameterName = formatParameterName;
		}

		public string FormatParameterName { get; private set; }
	}

	/// <summary>
	/// A marker with no members: tooling reads only its presence on a parameter.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
	public sealed class InvokerParameterNameAttribute : global::System.Attribute { }

	/// <summary>
	/// Indicates that a public property/field is localizable via Localizer.XXX() API or an attribute targeted for localization:
	/// [Required(ErrorMessageResourceType=typeof(MyResources), ErrorMessageResourceName=@"PropName_Required")] public string PropName {get;set;}
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class LocalizationRequiredAttribute : global::System.Attribute
	{
		/// <summary>
		/// The parameterless form means required, so [LocalizationRequired] equals
		/// [LocalizationRequired(true)].
		/// </summary>
		public LocalizationRequiredAttribute() : this(true) { }

		public LocalizationRequiredAttribute(bool required)
		{
			this.Required = required;
		}

		public bool Required { get; private set; }
	}

	/// <summary>
	/// Specified that for classes all subclasses must be specified with the BaseTypeRequired attribute also.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	[global::Norlebex.Core.BaseTypeRequired(typeof(global::System.Attribute))]
	public sealed class BaseTypeRequiredAttribute : global::System.Attribute
	{
		/// <summary>
		/// Constructor of the attribute to specify the base class of the class
		/// </summary>
		/// <param name="baseType">the base type of the annotated type</param>
		public BaseTypeRequiredAttribute([global::Norlebex.Core.NotNull] global::System.Type baseType)
		{
			// Applied to itself above, so any attribute carrying this one must itself derive from
			// Attribute.
			this.BaseType = baseType;
		}

		/// <summary>
		/// Gets the base type of the class
		/// </summary>
		[global::Norlebex.Core.NotNull]
		public global::System.Type BaseType { get; private set; }
	}

	/// <summary>
	/// Indicates that value on property or variable is immediately handled when passed to some external method.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Parameter, Inherited = true)]
	public sealed class InstantHandleAttribute : global::System.Attribute { }

	/// <summary>
	/// Indicates that the function is pure, i.e. it has no side effects.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Method, Inherited = true)]
	public sealed class PureAttribute : global::System.Attribute { }

	// ASP.NET MVC attributes

	[global::System.AttributeUsage(global::System.AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcAreaMasterLocationFormatAttribute : global::System.Attribute
	{
		/// <summary>
		/// The format argument is not stored. Only the literal in source matters, and AllowMultiple
		/// lets an assembly declare several formats.
		/// </summary>
		public AspMvcAreaMasterLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// Assembly-level and repeatable, like the other location-format attributes.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcAreaPartialViewLocationFormatAttribute : global::System.Attribute
	{
		/// <summary>
		/// The argument is intentionally discarded; tooling reads it from metadata.
		/// </summary>
		public AspMvcAreaPartialViewLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// Assembly-level and repeatable; one instance per view location format.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcAreaViewLocationFormatAttribute : global::System.Attribute
	{
		/// <summary>
		/// The argument is not kept; it is read from the attribute declaration.
		/// </summary>
		public AspMvcAreaViewLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// Same contract as the area variants, but for non-area master locations.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcMasterLocationFormatAttribute : global::System.Attribute
	{
		public AspMvcMasterLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// Repeatable at assembly level for each partial view location format.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcPartialViewLocationFormatAttribute : global::System.Attribute
	{
		public AspMvcPartialViewLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// Repeatable at assembly level for each view location format.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcViewLocationFormatAttribute : global::System.Attribute
	{
		public AspMvcViewLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// A parameter-only marker with no state.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Parameter)]
	public sealed class AspMvcMasterAttribute : global::System.Attribute
	{
	}

	/// <summary>
	/// A parameter-only marker with no state.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Parameter)]
	public sealed class AspMvcModelTypeAttribute : global::System.Attribute
	{
	}

	/// <summary>
	/// ASP.NET MVC attribute. Indicates that a parameter is an MVC partial view name.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Method | global::System.AttributeTargets.Parameter)]
	public sealed class AspMvcPartialViewAttribute: global::Norlebex.Core.PathReferenceAttribute
	{
	}

	/// <summary>
	/// May mark a whole class or a single method.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Method)]
	public sealed class AspMvcSupressViewErrorAttribute : global::System.Attribute
	{
	}

	/// <summary>
	/// A parameter-only marker; the display and editor template markers differ only by type.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Parameter)]
	public sealed class AspMvcDisplayTemplateAttribute : global::System.Attribute
	{
	}

	[global::System.AttributeUsage(global::System.AttributeTargets.Parameter)]
	public sealed class AspMvcEditorTemplateAttribute : global::System.Attribute
	{
	}

	[global::System.AttributeUsage(global::System.AttributeTargets.Parameter)]
	public sealed class AspMvcTemplateAttribute : global::System.Attribute
	{
	}

	/// <summary>
	/// ASP.NET MVC attribute. Indicates that a parameter is an MVC view name.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Method | global::System.AttributeTargets.Parameter)]
	public sealed class AspMvcViewAttribute : global::Norlebex.Core.PathReferenceAttribute
	{
	}

	/// <summary>
	/// ASP.NET MVC attribute. When applied to a parameter of an attribute,
	/// indicates that this parameter is an MVC action name
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Property | global::System.AttributeTargets.Parameter)]
	public sealed class AspMvcActionSelectorAttribute : global::System.Attribute
	{
	}

	/// <summary>
	/// Inherited, so overrides of a marked method keep the mark.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Method | global::System.AttributeTargets.Parameter, Inherited = true)]
	public sealed class RazorSectionAttribute : global::System.Attribute
	{
	}

	/// <summary>
	/// Indicates that the value of the marked element could never be <c>null</c>
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Method | global::System.AttributeTargets.Parameter | global::System.AttributeTargets.Property | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public sealed class NotNullAttribute : global::System.Attribute { }

	/// <summary>
	/// Describes dependency between method input and output, e.g. "argumentValue: null => halt".
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
	public sealed class ContractAnnotationAttribute : global::System.Attribute
	{
		public ContractAnnotationAttribute([global::Norlebex.Core.NotNull] string contract)
		{
			this.Contract = contract;
		}

		public string Contract { get; private set; }
	}

	/// <summary>
	/// Indicates that the method is used to notify that some property value changed.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Method)]
	public sealed class NotifyPropertyChangedInvocatorAttribute : global::System.Attribute
	{
		public NotifyPropertyChangedInvocatorAttribute(string parameterName)
		{
			this.ParameterName = parameterName;
		}

		public string ParameterName { get; private set; }
	}

	/// <summary>
	/// Indicates that a parameter is a path to a file or a folder; base of the ASP.NET MVC view markers.
	/// </summary>
	[global::System.AttributeUsage(global::System.AttributeTargets.Parameter)]
	public class PathReferenceAttribute : global::System.Attribute
	{
	}
}
