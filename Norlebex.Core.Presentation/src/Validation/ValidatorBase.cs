/*
 * Abstract attribute base; ValidationManager runs each IValidator attribute found on a property.
 */
using System;

namespace Norlebex.Core.Presentation.Validation
{
    public abstract class ValidatorBase : Attribute, IValidator
    {
        public abstract string Validate(string name, object value);
    }
}
