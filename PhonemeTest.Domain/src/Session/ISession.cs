/*
 * One test session that aggregates the app name and version, test conditions, configuration, the
 * detection, distinction and recognition parts, and a unique id.
 */
using System.Xml.Serialization;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Execution.TestConditions;

namespace Norlebex.PhonemeTest.Domain.Session
{
    public interface ISession : IXmlSerializable
    {
        /// <summary>
        /// Every part is get-only and replaced through its matching Set method, so implementers
        /// control how each assignment happens; UniqueId has no setter at all.
        /// </summary>
        string AppNameAndVersion { get; }
        ITestConditions TestConditions { get; }
        ISessionTemplateConfiguration Configuration { get; }
        IDetection Detection { get; }
        IDistinction Distinction { get; }
        IRecognition Recognition { get; }
        string UniqueId { get; }

        void SetAppNameAndVersion(string appNameAndVersion);
        void SetTestConditions(ITestConditions testConditions);
        void SetConfiguration(ISessionTemplateConfiguration configuration);
        void SetDetection(IDetection detection);
        void SetDistinction(IDistinction distinction);
        void SetRecognition(IRecognition recognition);
    }
}
