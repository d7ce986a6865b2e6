/*
 * Supplies value-equality comparers for alarm tree items: one for the shared name and priority
 * pair, and two for trigger and event items that reuse that name check and then compare their own
 * fields. The static ItemComparer holder creates one instance of each in its static constructor
 * and hands them out through read-only properties, so all callers share the same three objects.
 * Each Equals returns false as soon as either argument is null, true for the same reference, and
 * otherwise requires every listed field to match.
 */
using System.Collections.Generic;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;

namespace Solnolia.JVERCompilerDotNet
{
    internal static class ItemComparer
    {
        /// <summary>
        /// Creation order does not matter here: TriggerComparer and EventComparer read
        /// ItemComparer.NameComparer only when their Equals or GetHashCode runs, and by then the
        /// static constructor has finished.
        /// </summary>
        static ItemComparer()
        {
            TriggerComparer = new TriggerComparer();
            NameComparer = new NameComparer();
            EventComparer = new EventComparer();
        }

        internal static IEqualityComparer<EventItem> EventComparer { get; private set; }

        internal static IEqualityComparer<TriggerItem> TriggerComparer { get; private set; }

        /// <summary>
        /// Typed on the base item, so it also accepts trigger and event items, and both derived
        /// comparers apply it as their first test.
        /// </summary>
        internal static IEqualityComparer<TreeBaseItem> NameComparer { get; private set; }
    }

    /// <summary>
    /// Two tree items count as equal when priority and name match; items that differ in any other
    /// property still compare equal here.
    /// </summary>
    internal class NameComparer : IEqualityComparer<TreeBaseItem>
    {
        #region IEqualityComparer Members

        public bool Equals(TreeBaseItem first, TreeBaseItem second)
        {
            if (ReferenceEquals(null, first))
            {
                return false;
            }

            if (ReferenceEquals(null, second))
            {
                return false;
            }

            if (ReferenceEquals(first, second))
            {
                return true;
            }

            // The name comparison is ordinal and therefore case-sensitive, so 'Alarm' and 'alarm'
            // differ; two null names compare equal through string.Equals.
            return first.ItemPriority.Equals(second.ItemPriority) && string.Equals(first.Name, second.Name, System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Alle Properties der Klasse werden mit and verknüpft. Soll ein Property nicht verglichen werden, darf 
        /// es einfach nicht mit einfließen. Die Berechnung der Hash-Werte ist ein Standardverfahren aus der MS
        /// Literatur.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetHashCode(TreeBaseItem item)
        {
            // Multiplication binds tighter than XOR, so the name hash is scaled first: with a name
            // hash of 10 and a priority hash of 3 the result is 3970 ^ 3 = 3969. A null name
            // contributes 0. The same two fields as in Equals are used, so equal items get equal
            // hashes.
            return ((item.Name != null) ? item.Name.GetHashCode() : 0)*397 ^ item.ItemPriority.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// Trigger items are equal only when the name and priority check passes and the trigger,
    /// source, reset and comparer values, the auto-reset flag and the reset user level all match.
    /// </summary>
    internal class TriggerComparer : IEqualityComparer<TriggerItem>
    {
        #region IEqualityComparer Members

        public bool Equals(TriggerItem first, TriggerItem second)
        {
            if (ReferenceEquals(null, first))
            {
                return false;
            }

            if (ReferenceEquals(null, second))
            {
                return false;
            }

            if (ReferenceEquals(first, second))
            {
                return true;
            }

            // The static object.Equals calls treat two null references as equal and otherwise
            // defer to the first value's Equals; && stops at the first mismatch, and the name
            // check comes first.
            if (ItemComparer.NameComparer.Equals(first, second) &&
                Equals(first.Trigger, second.Trigger) &&
                Equals(first.Source, second.Source) &&
                Equals(first.Reset, second.Reset) &&
                Equals(first.Comparer, second.Comparer) &&
                first.AutoReset.Equals(second.AutoReset) &&
                first.ResetUserLevel.Equals(second.ResetUserLevel))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Alle Properties der Klasse werden mit and verknüpft. Soll ein Property nicht verglichen werden, darf 
        /// es einfach nicht mit einfließen. Die Berechnung der Hash-Werte ist ein Standardverfahren aus der MS
        /// Literatur.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetHashCode(TriggerItem item)
        {
            int hashCode = ItemComparer.NameComparer.GetHashCode();
            // Each step multiplies the running value by 397 and XORs in one field's hash, so the
            // field order shapes the result; null reference fields add 0.
            hashCode = (hashCode*397) ^ ((item.Trigger != null) ? item.Trigger.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ ((item.Source != null) ? item.Source.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ ((item.Reset != null) ? item.Reset.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ ((item.Comparer != null) ? item.Comparer.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (item.AutoReset.GetHashCode()  );
            hashCode = (hashCode*397) ^ (item.ResetUserLevel.GetHashCode());
            return hashCode;
        }
        #endregion
    }

    /// <summary>
    /// Beyond name and priority, event items compare three colours, the active, inactive and
    /// acknowledge macros, the acknowledgement requirement and user level, file logging, dialog
    /// mode, category priority and description.
    /// </summary>
    internal class EventComparer : IEqualityComparer<EventItem>
    {
        #region IEqualityComparer Members

        public bool Equals(EventItem first, EventItem second)
        {
            if (ReferenceEquals(null, first))
            {
                return false;
            }

            if (ReferenceEquals(null, second))
            {
                return false;
            }

            if (ReferenceEquals(first, second))
            {
                return true;
            }

            if (ItemComparer.NameComparer.Equals(first, second) &&
                first.InactiveColor == second.InactiveColor &&
                first.ActiveColor == second.ActiveColor &&
                first.AckColor == second.AckColor &&
                Equals(first.ActiveMacro, second.ActiveMacro) &&
                Equals(first.InactiveMacro, second.InactiveMacro) &&
                Equals(first.AckMacro, second.AckMacro) &&
                first.MustAck == second.MustAck &&
                first.AckUserLevel.Equals(second.AckUserLevel) &&
                first.LogToFile == second.LogToFile &&
                first.DialogMode == second.DialogMode &&
                Equals(first.CategoryPriority, second.CategoryPriority) &&
                Equals(first.Description, second.Description))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Alle Properties der Klasse werden mit and verknüpft. Soll ein Property nicht verglichen werden, darf 
        /// es einfach nicht mit einfließen. Die Berechnung der Hash-Werte ist ein Standardverfahren aus der MS
        /// Literatur.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetHashCode(EventItem item)
        {
            int hashCode = ItemComparer.NameComparer.GetHashCode();
            // Folds in the fields Equals compares, taking the acknowledge colour before the active
            // colour; that order only changes the resulting number.
            hashCode = hashCode * 397 ^ item.InactiveColor.GetHashCode();
            hashCode = hashCode * 397 ^ item.AckColor.GetHashCode();
            hashCode = hashCode * 397 ^ item.ActiveColor.GetHashCode();
            hashCode = hashCode * 397 ^ ((item.ActiveMacro != null) ? item.ActiveMacro.GetHashCode() : 0);
            hashCode = hashCode * 397 ^ ((item.InactiveMacro != null) ? item.InactiveMacro.GetHashCode() : 0);
            hashCode = hashCode * 397 ^ ((item.AckMacro != null) ? item.AckMacro.GetHashCode() : 0);
            hashCode = hashCode * 397 ^ item.MustAck.GetHashCode();
            // AckUserLevel is nullable: an empty value adds 0, otherwise the hash of the wrapped
            // value is used.
            hashCode = hashCode * 397 ^ (item.AckUserLevel.HasValue ? item.AckUserLevel.GetHashCode() :  0);
            hashCode = hashCode * 397 ^ (item.LogToFile.GetHashCode());
            hashCode = hashCode * 397 ^ (item.DialogMode.GetHashCode());
            hashCode = hashCode * 397 ^ ((item.CategoryPriority != null) ? item.CategoryPriority.GetHashCode() : 0);
            hashCode = hashCode * 397 ^ ((item.Description != null) ? item.Description.GetHashCode() : 0);
            return hashCode;
        }
        #endregion
    }
}
