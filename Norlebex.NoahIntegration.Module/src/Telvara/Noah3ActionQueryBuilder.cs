/*
 * Runs an action query over a patient's sessions by configuring the server's session filter. Data
 * type codes accumulate in a set, and a module can be set once. Each terminal call creates a
 * ServerSideFilter that resets the filter, applies the module and codes, enumerates every action
 * of every session, and resets the filter again when disposed. Because the filter lives on the
 * Sessions object, these settings hold only inside one terminal call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Interop.Telvara.ModuleServer;
using Norlebex.Core;
using Norlebex.Core.Collections;

namespace Norlebex.NoahIntegration.Module.Telvara
{
    public class Noah3ActionQueryBuilder : IActionQueryBuilder
    {
        private readonly Noah3Sessions _sessions;
        /// <summary>
        /// Because this is a set, DataTypeCodes(Audiogram, Audiogram) adds Audiogram to the filter
        /// only once.
        /// </summary>
        private readonly ISet<NoahDataTypeCode> _dataTypeCodes;
        private INoahModule _module;

        public Noah3ActionQueryBuilder(Noah3Sessions sessions)
        {
            _sessions = Guard.ArgumentNotNull(sessions, "sessions");
            _dataTypeCodes = new HashSet<NoahDataTypeCode>();
        }

        public IActionQueryBuilder DataTypeCodes(params NoahDataTypeCode[] dataTypeCodes)
        {
            // Codes from repeated calls are merged rather than replaced; an empty call leaves the
            // set unchanged.
            dataTypeCodes.Foreach(dataTypeCode => _dataTypeCodes.Add(dataTypeCode));
            return this;
        }

        public IActionQueryBuilder Module(INoahModule module)
        {
            // A second call throws even when it passes the same module. Passing null leaves the
            // module unset, so a later call is still allowed.
            if (_module != null)
            {
                throw new InvalidOperationException("module already set");
            }
            _module = module;
            return this;
        }

        public IEnumerable<INoahAction> All()
        {
            using (var filter = new ServerSideFilter(_sessions, _module, _dataTypeCodes))
            {
                // ToList collects the results before Dispose resets the filter; a lazy sequence
                // would only be enumerated after the filter had been cleared.
                return filter.Actions().ToList();
            }
        }

        public IEnumerable<INoahAction> Where(Func<INoahAction, bool> predicate)
        {
            using (var filter = new ServerSideFilter(_sessions, _module, _dataTypeCodes))
            {
                // The predicate runs on the client side, over the actions returned while the
                // filter is applied.
                return filter.Actions().Where(predicate).ToList();
            }
        }

        public INoahAction FirstOrDefault(Func<INoahAction, bool> predicate)
        {
            using (var filter = new ServerSideFilter(_sessions, _module, _dataTypeCodes))
            {
                // FirstOrDefault runs inside the using block, so the search stops at the first
                // match while the filter is still applied.
                return filter.Actions().FirstOrDefault(predicate);
            }
        }

        /// <summary>
        /// Applies one query's settings to the Sessions filter for as long as the object lives, and
        /// undoes them on Dispose.
        /// </summary>
        private class ServerSideFilter : IDisposable
        {
            private readonly Noah3Sessions _sessions;

            public ServerSideFilter(Noah3Sessions sessions, INoahModule module, IEnumerable<NoahDataTypeCode> dataTypeCodes)
            {
                _sessions = sessions;
                SessionFilter filter = _sessions.Sessions.Filter;
                // Reset clears settings left by any earlier query before the new ones are added.
                filter.Reset();
                if (module != null)
                {
                    // Only a Noah3Module can be used here; any other INoahModule makes the Caster
                    // throw ArgumentException.
                    filter.Module = Telvara.Cast(module).To<Noah3Module>().Module;
                }
                dataTypeCodes.Foreach(code => 
                    filter.DataTypes.Add(new DataTypeClass { Code = code.Raw() }));
            }

            public IEnumerable<INoahAction> Actions()
            {
                // Lazy: sessions and their actions are read from the server only when enumerated,
                // which the callers above do inside the using block.
                return _sessions.SelectMany(session => session.Actions);
            }

            public void Dispose()
            {
                // Resets the filter, undoing the module and data types set in the constructor.
                _sessions.Sessions.Filter.Reset();
            }
        }
    }
}
