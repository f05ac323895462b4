/*
 * One stored action: its identity, data type, dates and owning module are read-only, while its
 * description and public and private byte payloads can be edited. It can also link to other
 * actions it references.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.NoahIntegration.Module
{
    public interface INoahAction
    {
        INoahActions Parent { get; }
        int Id { get; }
        INoahDataType DataType { get; }
        DateTime CreateDate { get; }
        DateTime LastModifiedDate { get; }
        DateTime ActionGroup { get; }
        string UserInitials { get; }
        INoahModule Module { get; }
        int ModuleId { get; }
        string Description { get; set; }
        byte[] PublicData { get; set; }
        byte[] PrivateData { get; set; }
        IEnumerable<INoahAction> ReferencedActions { get; }
        void AddReferencedAction(INoahAction action);
    }
}
