// Stand-in for the ChinhDo.Transactions file manager (not served): keeps a copy of what it deletes and restores it on rollback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Transactions;

namespace ChinhDo.Transactions
{
    /// <summary>
    /// File manager enlisted in the ambient <see cref="TransactionScope"/>; without one the operations run directly.
    /// </summary>
    public class TxFileManager : IFileManager
    {
        private static readonly Dictionary<string, TxEnlistment> enlistments = new Dictionary<string, TxEnlistment>();

        /// <summary>
        /// Only Delete and DeleteDirectory exist in this stub; the real ChinhDo TxFileManager also
        /// offers transactional Copy, Move, CreateDirectory, WriteAllText, AppendAllText and other
        /// file operations.
        /// </summary>
        public void Delete(string path)
        {
            var enlistment = GetEnlistment();
            if (enlistment != null && File.Exists(path))
            {
                var backup = enlistment.NewBackupPath();
                File.Copy(path, backup);
                enlistment.Undo.Push(() => File.Copy(backup, path, true));
            }
            File.Delete(path);
        }

        public void DeleteDirectory(string path)
        {
            var enlistment = GetEnlistment();
            if (enlistment != null && Directory.Exists(path))
            {
                var backup = enlistment.NewBackupPath();
                CopyDirectory(path, backup);
                enlistment.Undo.Push(() => CopyDirectory(backup, path));
            }
            Directory.Delete(path, true);
        }

        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (var dir in Directory.GetDirectories(source))
            {
                CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)));
            }
        }

        private static TxEnlistment GetEnlistment()
        {
            var tx = Transaction.Current;
            if (tx == null)
            {
                return null;
            }

            lock (enlistments)
            {
                var id = tx.TransactionInformation.LocalIdentifier;
                if (!enlistments.TryGetValue(id, out var enlistment))
                {
                    enlistment = new TxEnlistment(() => { lock (enlistments) { enlistments.Remove(id); } });
                    tx.EnlistVolatile(enlistment, EnlistmentOptions.None);
                    enlistments.Add(id, enlistment);
                }
                return enlistment;
            }
        }

        /// <summary>
        /// The undo steps of one transaction and the folder holding the copies.
        /// </summary>
        private class TxEnlistment : IEnlistmentNotification
        {
            private readonly string backupDir = Path.Combine(Path.GetTempPath(), "TxFileManager", Guid.NewGuid().ToString("N"));
            private readonly Action done;
            private int count;

            public Stack<Action> Undo { get; } = new Stack<Action>();

            public TxEnlistment(Action done)
            {
                this.done = done;
            }

            public string NewBackupPath()
            {
                Directory.CreateDirectory(backupDir);
                return Path.Combine(backupDir, (count++).ToString());
            }

            public void Prepare(PreparingEnlistment preparingEnlistment)
            {
                preparingEnlistment.Prepared();
            }

            public void Commit(Enlistment enlistment)
            {
                Finish();
                enlistment.Done();
            }

            public void Rollback(Enlistment enlistment)
            {
                while (Undo.Count > 0)
                {
                    Undo.Pop()();
                }
                Finish();
                enlistment.Done();
            }

            public void InDoubt(Enlistment enlistment)
            {
                Rollback(enlistment);
            }

            private void Finish()
            {
                if (Directory.Exists(backupDir))
                {
                    Directory.Delete(backupDir, true);
                }
                done();
            }
        }
    }
}
