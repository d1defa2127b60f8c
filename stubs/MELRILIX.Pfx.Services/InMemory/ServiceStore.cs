// The stand-in's own in-memory server: the records every stand-in service client reads and changes (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using Melrilix.Pfx.Portal.Services;

    /// <summary>
    /// One store for the whole process, standing for the server of the signed-in firm: an operation named
    /// "...ByFirmIntID" with no firm argument works on all the records of its kind here.
    /// Tests fill the lists (or set the single records) directly and call <see cref="Clear"/> between tests.
    /// Clients hand out copies of the records (one level deep, as a reply crossing the wire would be) and store
    /// copies of what they are given, so a caller changing a result does not change the store.
    /// The store is not meant for tests running in parallel: run the tests that use it one after another.
    /// </summary>
    public static partial class ServiceStore
    {
        private static readonly object SyncRoot = new object();
        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        // No initializer: the lists of the other parts of this class register here while their own
        // initializers run, in whatever order the parts are compiled.
        private static List<Action> clearers;

        /// <summary>Empties every list and resets every single record of the store.</summary>
        public static void Clear()
        {
            lock (SyncRoot)
            {
                foreach (Action clear in clearers ?? new List<Action>())
                {
                    clear();
                }
            }
        }

        /// <summary>Registers a list of the store so that <see cref="Clear"/> empties it.</summary>
        private static List<T> NewList<T>()
        {
            List<T> list = new List<T>();
            clearers = clearers ?? new List<Action>();
            clearers.Add(list.Clear);
            return list;
        }

        /// <summary>Registers how <see cref="Clear"/> resets a single record of the store; returns true.</summary>
        private static bool OnClear(Action reset)
        {
            clearers = clearers ?? new List<Action>();
            clearers.Add(reset);
            return true;
        }

        /// <summary>Runs a read or a change of the store under its lock.</summary>
        internal static TResult Read<TResult>(Func<TResult> read)
        {
            lock (SyncRoot)
            {
                return read();
            }
        }

        /// <summary>Runs a change of the store under its lock.</summary>
        internal static void Change(Action change)
        {
            lock (SyncRoot)
            {
                change();
            }
        }

        /// <summary>A copy of one record (its own fields; lists and objects it points to are shared).</summary>
        internal static T Copy<T>(T item) where T : class
        {
            return item == null ? null : (T)MemberwiseCloneMethod.Invoke(item, null);
        }

        /// <summary>The copies of the given records in a new list of the contract's list type.</summary>
        internal static TList CopyAll<T, TList>(IEnumerable<T> items) where T : class where TList : ICollection<T>, new()
        {
            TList result = new TList();
            foreach (T item in items)
            {
                result.Add(Copy(item));
            }

            return result;
        }

        /// <summary>True when a report argument names no single portal: 0 (or null) is the "All" choice.</summary>
        internal static bool AllPortals(long? portalIntID)
        {
            return !portalIntID.HasValue || portalIntID.Value == 0;
        }
    }
}
