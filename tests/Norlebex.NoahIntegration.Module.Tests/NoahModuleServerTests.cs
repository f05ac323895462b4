/*
 * Builds a Noah host with one module, a client and two sessions, and uses a Noah3ModuleSever as
 * that module. An action created through Noah3Factory is added to the current session, and the
 * server's action query must find that action, with its private data, among all the client's
 * sessions. The test also checks that the server raised an Added notification for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Interop.Telvara.ModuleServer;
using Norlebex.NoahIntegration.Module.Telvara;
using Xunit;
using NoahModule = Interop.Telvara.ModuleServer.Module;

namespace Norlebex.NoahIntegration.Module.Tests
{
    public class NoahModuleServerTests
    {
        [Fact]
        public void RegisteredServerReadsTheCurrentPatientAndFindsItsAddedActionThroughTheQuery()
        {
            NoahHost.Reset();
            // The Phoneme Test module is registered under id 0x0500FA.
            NoahHost.Modules.Add(new NoahModule(0x0500FA, "Phoneme Test"));
            Client client = NoahHost.AddClient("Ada", "Berg", new DateTime(1950, 12, 10));
            // An earlier session holds an action of another module (0x010001), which the module
            // filter in the query must skip.
            NoahHost.AddSession(client).Actions.Add(new ActionClass { ModuleID = 0x010001, DataType = { Code = 257 } });
            NoahHost.CurrentClient = client;
            // The current session is a second, empty session of the same client.
            NoahHost.CurrentSession = NoahHost.AddSession(client);

            var server = new Noah3ModuleSever(null);
            var notifications = new List<ActionNotifyEventArgs>();
            server.ActionNotify += (sender, args) => notifications.Add(args);

            Assert.Equal("Berg", server.CurrentPatient.LastName);
            // No action is current yet, so CurrentAction is null.
            Assert.Null(server.CurrentAction);

            INoahAction action = new Noah3Factory().CreateAction(NoahDataTypeCode.OtherInfo, 0, 200, DateTime.Now);
            // The 70-character description is read back cut to 63 characters.
            action.Description = new string('x', 70);
            server.CurrentSession.Actions.AddAction(action);
            // The private data is written after the action has been added.
            action.WritePrivateData(stream => stream.WriteByte(42));

            INoahAction found = server.CurrentPatient.Sessions.ActionQuery()
                .DataTypeCodes(NoahDataTypeCode.OtherInfo).Module(server.Self).All().Single();
            Assert.Equal(action.Id, found.Id);
            Assert.Equal(new byte[] { 42 }, found.PrivateData);
            // No public data was written, so it reads back as null.
            Assert.Null(found.PublicData);
            Assert.Equal(63, found.Description.Length);
            // The first notification must be Added and carry the new action's id.
            Assert.Equal(ActionNotifyEventArgs.NotificationType.Added, notifications[0].Type);
            Assert.Equal(action.Id, notifications[0].ActionId);
        }
    }
}
