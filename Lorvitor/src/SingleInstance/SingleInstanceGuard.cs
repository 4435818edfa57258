namespace SingleInstance {
    using System;
    using System.Threading;
    using MemoryTools;

    internal static class SingleInstanceGuard {
        private const int WaitTimeout = 2000;
        private static System.Threading.Mutex mutex;
        internal static long Acquire() {
            bool notFound;
            bool accessDenied;
            bool createdNew;
            string user;
            System.Security.AccessControl.MutexSecurity security;
            System.Security.AccessControl.MutexAccessRule rule;
            System.Security.AccessControl.MutexSecurity existingSecurity;
            string existingUser;
            System.Security.AccessControl.MutexAccessRule existingRule;
            notFound = false;
            accessDenied = false;
            createdNew = false;
            try {
                mutex =
                    System.Threading.Mutex.OpenExisting(ProcessMemoryHelper.DecodeStringAt(140
                                                                                  ));
            } catch (System.Threading.WaitHandleCannotBeOpenedException) {
                notFound = true;
            } catch (UnauthorizedAccessException) {
                accessDenied = true;
            }
            if (notFound) {
                user = Environment.UserDomainName
                         + ProcessMemoryHelper.DecodeStringAt(234) + Environment.UserName;
                security = new System.Security.AccessControl.MutexSecurity();
                rule = new
                         System.Security.AccessControl.
                         MutexAccessRule(user,
                                         (System.Security.AccessControl.
                                          MutexRights.Modify
                                          |
                                          System.Security.AccessControl.
                                          MutexRights.Synchronize),
                                         System.Security.AccessControl.
                                         AccessControlType.Deny);
                security.AddAccessRule(rule);
                rule = new
                         System.Security.AccessControl.
                         MutexAccessRule(user,
                                         (System.Security.AccessControl.
                                          MutexRights.ReadPermissions
                                          |
                                          System.Security.AccessControl.
                                          MutexRights.ChangePermissions),
                                         System.Security.AccessControl.
                                         AccessControlType.Allow);
                security.AddAccessRule(rule);
                mutex =
                                System.Threading.MutexAcl.Create(true,
                                                       ProcessMemoryHelper.DecodeStringAt(
                                                                             240
                                                                                ),
                                                       out createdNew, security);
                if (!createdNew) {
                    throw new ApplicationException(ProcessMemoryHelper.DecodeStringAt(334));
                }
            } else if (accessDenied) {
                try {
                    mutex =
                        System.Threading.MutexAcl.OpenExisting(ProcessMemoryHelper.
                                                                DecodeStringAt(384),
                                                            (System.
                                                                 Security.
                                                                 AccessControl
                                                                 .
                                                                 MutexRights.
                                                                 ReadPermissions
                                                                 |
                                                                 System.
                                                                 Security.
                                                                 AccessControl
                                                                 .
                                                                 MutexRights.
                                                                 ChangePermissions
                                                             ));
                    existingSecurity = mutex.GetAccessControl();
                    existingUser = Environment.UserDomainName
                             + ProcessMemoryHelper.DecodeStringAt(478) + Environment.UserName
                         ;
                    existingRule = new
                             System.Security.AccessControl.
                             MutexAccessRule(existingUser,
                                             (System.Security.AccessControl.
                                              MutexRights.Modify
                                              |
                                              System.Security.AccessControl.
                                              MutexRights.Synchronize),
                                             System.Security.AccessControl.
                                             AccessControlType.Deny);
                    existingSecurity.RemoveAccessRule(existingRule);
                    existingRule = new
                             System.Security.AccessControl.
                             MutexAccessRule(existingUser,
                                             (System.Security.AccessControl.
                                              MutexRights.Modify
                                              |
                                              System.Security.AccessControl.
                                              MutexRights.Synchronize),
                                             System.Security.AccessControl.
                                             AccessControlType.Allow);
                    existingSecurity.AddAccessRule(existingRule);
                    mutex.SetAccessControl(existingSecurity);
                    mutex =
                        System.Threading.Mutex.OpenExisting(ProcessMemoryHelper.
                                                                DecodeStringAt(484));
                } catch (UnauthorizedAccessException error) {
                    throw new
                              ApplicationException(ProcessMemoryHelper.
                                                       DecodeStringAt(578), error);
                }
            }
        
            return (0);
        }
        internal static long TryEnter() {
            try {
                if (!mutex.WaitOne(WaitTimeout, true))
                    return (1);
        
            } catch (Exception) {
                return (2);
            }
        
            return (0);
        }
        internal static long Release() {
            try {
                mutex.ReleaseMutex();
            } catch (Exception) {
                return (1);
            }
        
            return (0);
        }
    }
}
