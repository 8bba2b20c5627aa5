/*
 * Builds the paths of two installer settings files under the machine-wide application data folder
 * and writes text files there. WriteFile sets the order: it checks whether the file exists,
 * creates a missing parent directory and gives it a read rule for the world SID, writes the text,
 * and then gives a newly created file a read/write rule for the same SID. Permissions are changed
 * only when something is first created. MoveOldSettingFiles renames an older root folder to the
 * current root and ignores any failure.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Ascom.Unite.Installer.Unite.Common
{
    public class FileHelper
    {
        private const string AscomProgramDataRootFolder = "Ascom";
        private const string AscomUniteAmProgramDataRootFolder = "Ascom Unite Aware";
        private const string ProgramDataSettingsFile = "InstallerSettings.xml";
        private const string ProgramDataClientSettingsFile = "ClientInstallerSettings.xml";

        /// <summary>
        /// Allows the world SID to read data, attributes, extended attributes and permissions. It
        /// is added only to directories that CreateDirectoryAndSetReadAccessControl creates.
        /// </summary>
        private static readonly FileSystemAccessRule EveryoneReadAccessRule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                                                                                FileSystemRights.ReadData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.ReadAttributes | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize,
                                                                                                AccessControlType.Allow);

        /// <summary>
        /// Same SID, with write, append and attribute-write rights added. It grants no delete or
        /// permission-change rights.
        /// </summary>
        private static readonly FileSystemAccessRule EveryoneReadWriteAccessRule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                                                                                FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize,
                                                                                                AccessControlType.Allow);

        /// <summary>
        /// Recomputed on every read. With CommonApplicationData at C:\ProgramData, the result is
        /// C:\ProgramData\&lt;root folder&gt;\&lt;product folder&gt;\InstallerSettings.xml.
        /// </summary>
        public static string PathToSettingsFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AscomProgramDataRootFolder, AscomUniteAmProgramDataRootFolder, ProgramDataSettingsFile);
        public static string PathToClientSettingsFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AscomProgramDataRootFolder, AscomUniteAmProgramDataRootFolder, ProgramDataClientSettingsFile);


        /// <summary>
        /// Expects a file path, and only its parent directory is handled. Nothing happens when that
        /// parent already exists or when GetDirectoryName returns null for a root such as C:\, so
        /// directories that already exist never receive the rule.
        /// </summary>
        public static void CreateDirectoryAndSetReadAccessControl(String path)
        {
            String directoryPath = Path.GetDirectoryName(path);
            if (directoryPath is null || Directory.Exists(directoryPath))
                return;
            
            Directory.CreateDirectory(directoryPath);

            // Reads the current ACL, appends the rule and writes the whole descriptor back.
            // Without SetAccessControl, the added rule would exist only in memory.
            DirectorySecurity directorySecurity = Directory.GetAccessControl(directoryPath);
            directorySecurity.AddAccessRule(EveryoneReadAccessRule);
            Directory.SetAccessControl(directoryPath, directorySecurity);
        }

        /// <summary>
        /// The file must already exist, because its ACL is read before the rule is added.
        /// </summary>
        public static void SetFileReadWriteAccessControl(String path)
        {
            FileSecurity fileSecurity = File.GetAccessControl(path);
            fileSecurity.AddAccessRule(EveryoneReadWriteAccessRule);
            File.SetAccessControl(path, fileSecurity);
        }

        public static void WriteFile(String contents, String path, Boolean createOnly = false)
        {
            {
                // Captured once before writing. After WriteAllText the file always exists, and the
                // last step still needs to know whether this call created it.
                Boolean fileAlreadyExist = File.Exists(path);

                // With createOnly set, an existing file is left as it is and nothing is written.
                if (createOnly && fileAlreadyExist)
                    return;

                if (!fileAlreadyExist)
                {
                    CreateDirectoryAndSetReadAccessControl(path);
                }
                // Replaces any existing contents in full.
                File.WriteAllText(path, contents);

                // Only a file created by this call gets the read/write rule. An overwritten file
                // keeps its current ACL.
                if (!fileAlreadyExist)
                {
                    SetFileReadWriteAccessControl(path);
                }
            }

        }

        /// <summary>
        /// Any exception is swallowed, for example the IOException Directory.Move throws when the
        /// target folder already exists, so callers cannot tell whether the move happened.
        /// </summary>
        public static void MoveOldSettingFiles()
        {
            try
            {
                String oldFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ascom Sweden");
                String newFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AscomProgramDataRootFolder);

                // Moves the whole old tree to the new root, and only when the old folder exists.
                if (Directory.Exists(oldFolder))
                    Directory.Move(oldFolder + "\\", newFolder + "\\");
            }
            catch
            {
            }

        }
    }
}
