/*
 * Contracts for types that expose a level list with lookup by level number, and a user list.
 */
using System.Collections.Generic;

namespace Solnolia.JetUserManagementDotNet
{
    public interface IJetLevelList
    {
        bool GetLevel(uint nLevel, out JetLevel jetLevel);
        JetLevelList LevelList { get; }
    }

    public interface IJetUserList
    {
        List<JetUser> UserList { get; }
    }
}
