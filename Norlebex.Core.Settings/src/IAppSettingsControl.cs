/*
 * Contract for loading, saving and clearing a settings file and for exposing its in-memory handler
 * and change date.
 */
using System;

namespace Norlebex.Core.Settings
{
    public interface IAppSettingsControl
    {
        void LoadWithBackupStrategy(string fileName);

        void Load(string fileName);

        void Save(string fileName);

        void Clear();

        DateTime DateLastModified { get; }

        IAppSettingsHandler AppSettingsHandler { get; }
    }
}
