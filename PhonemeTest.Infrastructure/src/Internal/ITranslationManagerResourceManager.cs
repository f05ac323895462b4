/*
 * Gives access to a translation manager and, as an IDisposable, is disposed when no longer needed.
 */
using System;
using Norlebex.Core.Presentation.Localization;

namespace Norlebex.PhonemeTest.Infrastructure.Internal
{
    public interface ITranslationManagerResourceManager : IDisposable
    {
        ITranslationManager TranslationManager { get; }
    }
}
