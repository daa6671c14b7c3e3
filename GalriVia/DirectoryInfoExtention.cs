/*
 * Extension methods that walk a directory tree down to a depth limit, either into a flat array or
 * into a DirectoryTire whose nodes follow the parent and child layout. Both walks use the same
 * rules: a directory that fails the access check or has the NotContentIndexed attribute is listed
 * but not entered, and children named like the recycle bin or the system volume folder are dropped
 * along with their subtrees. IsAccess finds the nearest existing ancestor and reads its ACL
 * through HasReadPermission.
 */
using GalriVia.IO.Tire;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace GalriVia
{
    /// <remarks>2017年7月25日14:26:40</remarks>
    public static class DirectoryInfoExtention
    {
        /// <summary>
        /// 返回所有子目录（包含当前目录）
        /// </summary>
        /// <remarks>2017年7月25日14:30:20</remarks>
        public static DirectoryInfo[] GetDirectories(this DirectoryInfo directory, int deep, bool contain = false)
        {
            // A set, so a DirectoryInfo object added twice appears once; with contain the start
            // directory is included, otherwise it is left out.
            ISet<DirectoryInfo> directories = new HashSet<DirectoryInfo>();
            if(contain)
            {
                directories.Add(directory);
            }
            // Depth starts at 0, so deep 0 returns nothing below the start, deep 1 returns only
            // its direct children, and -1 means no limit.
            FindDirectories(directory, ref directories, 0, deep);
            return directories.ToArray();
        }

        public static DirectoryTire GetDirectorieTire(this DirectoryInfo directory, int deep)
        {
            var trie = new DirectoryTire();
            // The root node holds the start directory itself, and every node made below it shares
            // this trie.
            trie.Root = new DirectoryNode(trie) { Directory = directory };
            FindDirectories(directory, trie.Root, 0, deep);
            return trie;
        }

        /// <summary>
        /// 判断是否具有读取权限
        /// </summary>
        /// <remarks>2017年8月5日17:56:05</remarks>
        public static bool IsAccess(this DirectoryInfo directory)
        {
            try
            {
                if (directory.Exists)
                {
                    return HasReadPermission(directory);
                }
                else
                {
                    // A missing directory is judged by its parent; past the root, Parent is null,
                    // the call throws, and the catch returns false.
                    return IsAccess(directory.Parent);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 判断修饰符
        /// </summary>
        private static bool HasReadPermission(this DirectoryInfo directory)
        {
            if (directory.Attributes.HasFlag(FileAttributes.NotContentIndexed))
            {
                return false;
            }
            // Path.Combine joins with a backslash on Windows, giving the DOMAIN\Name form that
            // NTAccount values are compared against.
            string[] users = new string[]
            {
                Path.Combine("APPLICATION PACKAGE AUTHORITY", "ALL APPLICATION PACKAGES"),
                Path.Combine("BUILTIN","Users"),
                Path.Combine(Environment.UserDomainName,Environment.UserName)
            };
            bool hasPermission = false;
            // Includes inherited rules, in the order Windows applies them: the first rule of these
            // accounts that covers ReadData decides, so a Deny rule ahead of the Allow rules denies.
            foreach (FileSystemAccessRule item in directory.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount)))
            {
                // A SID that cannot be mapped to an account name stays a SID and matches none.
                IdentityReference identity = item.IdentityReference;
                FileSystemRights rights = item.FileSystemRights;
                AccessControlType accessType = item.AccessControlType;

                if (users.Contains(identity.Value) && rights.HasFlag(FileSystemRights.ReadData))
                {
                    hasPermission = accessType.Equals(AccessControlType.Allow);
                    break;
                }
            }
            // False when no rule for these accounts includes ReadData.
            return hasPermission;
        }
        /// <summary>
        /// 检测是否存在回收站的文件夹
        /// </summary>
        /// <remarks>2017年12月6日15:19:43</remarks>
        public static bool IsRecycle(this DirectoryInfo directory)
        {
            // Compared in upper case, so any capitalisation of the recycle folder name matches,
            // while IsSystemVolume compares case-sensitively.
            return directory.Name.ToUpper().Equals("$RECYCLE.BIN");
        }
        /// <summary>
        /// 检测是否存在系统目录系统的文件夹
        /// </summary>
        /// <remarks>2017年12月6日15:19:43</remarks>
        public static bool IsSystemVolume(this DirectoryInfo directory)
        {
            return directory.Name.Equals("System Volume Information");
        }
        private static void FindDirectories(DirectoryInfo directory, ref ISet<DirectoryInfo> directories, int deep, int deepLimit)
        {
            // With a limit of 2, the calls at depth 0 and 1 add children and grandchildren and the
            // call at depth 2 returns; -1 skips this cut-off.
            if (deepLimit != -1 && deep >= deepLimit)
            {
                return;
            }
            if (!directory.IsAccess() || directory.Attributes.HasFlag(FileAttributes.NotContentIndexed))
            {
                return;
            }
            foreach (DirectoryInfo item in directory.GetDirectories())
            {
                if (item.IsRecycle() || item.IsSystemVolume())
                {
                    continue;
                }
                // Added before the recursive call, so a child that fails the access or attribute
                // check is still listed and only its contents are skipped.
                directories.Add(item);
                FindDirectories(item, ref directories, deep + 1, deepLimit);
            }
        }
        private static void FindDirectories(DirectoryInfo directory, DirectoryNode node, int deep, int deepLimit)
        {
            if (deepLimit != -1 && deep >= deepLimit)
            {
                return;
            }
            if (!directory.IsAccess() || directory.Attributes.HasFlag(FileAttributes.NotContentIndexed))
            {
                return;
            }
            foreach (DirectoryInfo item in directory.GetDirectories())
            {
                if (item.IsRecycle() || item.IsSystemVolume())
                {
                    continue;
                }
                // Each child node is attached to its parent before the walk goes into it, so the
                // tree grows depth first in the order GetDirectories returns.
                DirectoryNode sub = new DirectoryNode(node.Trie) { Directory = item };
                node.Add(sub);
                FindDirectories(item, sub, deep + 1, deepLimit);
            }
        }
    }
}
