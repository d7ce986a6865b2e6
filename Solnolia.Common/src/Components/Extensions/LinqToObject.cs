/*
 * Extension methods over IEnumerable<T> that mostly wrap Enumerable.Where, Select, Any and All:
 * negated filters (Skip, SkipDefault), pass-throughs with side effects (Do), projections that
 * carry a context (Select), eager drivers (Execute) and negated or indexed quantifiers (None,
 * All). The Do and Select overloads stay deferred. Their delegates run only when the result is
 * enumerated, and again on every further enumeration. Execute forces such a chain to run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solnolia.Common.Components.Extensions
{
    public static class LinqToObject
    {

        /// <summary>
        /// Wraps the value in a one-element array, so a null argument yields a sequence holding one
        /// null rather than an empty sequence.
        /// </summary>
        static public IEnumerable<TSource> ToEnumerable<TSource>(this TSource obj)
        {
            return new TSource[] { obj };
        }
        /// <summary>
        /// Drops each item for which Equality.IsDefault returns true; the next overload lets the
        /// caller supply the test that IsDefault receives.
        /// </summary>
        static public IEnumerable<TSource> SkipDefault<TSource>(this IEnumerable<TSource> source)
        {
            return source.Skip(Equality.IsDefault);
        }
        static public IEnumerable<TSource> SkipDefault<TSource>(this IEnumerable<TSource> source, Predicate<TSource> defaultTest)
        {
            return source.Skip(item => item.IsDefault(defaultTest));
        }
        /// <summary>
        /// Inverse of Where: keeps the items the predicate rejects, e.g. 1, 2, 3, 4 with n =&gt; n
        /// % 2 == 0 yields 1, 3.
        /// </summary>
        static public IEnumerable<TSource> Skip<TSource>(this IEnumerable<TSource> source, Predicate<TSource> predicate)
        {
            return source.Where(item => !predicate(item));
        }
        /// <summary>
        /// The index is the item's position in the source, counting skipped items, so (x, i) =&gt;
        /// i &lt; 2 over a, b, c yields c.
        /// </summary>
        static public IEnumerable<TSource> Skip<TSource>(this IEnumerable<TSource> source, Func<TSource, int, bool> predicate)
        {
            return source.Where((item, index) => !predicate(item, index));
        }
        /// <summary>
        /// Nutzt den gleichheitvergleich von Generischen Containern.
        /// </summary>
        /// <typeparam name="TSource">Muss IEQuatable implementieren.</typeparam>
        /// <param name="source">Objektmenge</param>
        /// <param name="skipItem">Zu filterndes Objekt.</param>
        /// <returns>Objektmenge ohne das gefilterte Objekt</returns>
        static public IEnumerable<TSource> Skip<TSource>(this IEnumerable<TSource> source, TSource skipItem)
        {
            // Removes every equal occurrence, not only the first: "a", "b", "a" skipping "a"
            // yields "b"; a null skipItem removes the null entries.
            return source.Where(item => !EqualityComparer<TSource>.Default.Equals(item, skipItem));
        }

        /// <summary>
        /// Returns each item unchanged after calling action on it. Nothing runs until the result is
        /// enumerated, and a partly consumed sequence runs the action only for the items pulled.
        /// </summary>
        static public IEnumerable<TSource> Do<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
        {
            return source.Select(item =>
            {
                action(item);
                return item;
            });
        }
        static public IEnumerable<TSource> Do<TSource>(this IEnumerable<TSource> source, Action<TSource, int> action)
        {
            return source.Select((item, index) =>
            {
                action(item, index);
                return item;
            });
        }
        /// <summary>
        /// The same context instance is handed to every call of action, together with the current
        /// item.
        /// </summary>
        static public IEnumerable<TSource> Do<TContext, TSource>(this IEnumerable<TSource> source, TContext context, Action<TContext, TSource> action)
        {
            return source.Select(item =>
            {
                action(context, item);
                return item;
            });
        }
        static public IEnumerable<TSource> Do<TContext, TSource>(this IEnumerable<TSource> source, TContext context, Action<TContext, TSource, int> action)
        {
            return source.Select((item, index) =>
            {
                action(context, item, index);
                return item;
            });
        }


        /// <summary>
        /// Mapping auf ein neues Objekt
        /// </summary>
        /// <param name="context">Kontext der im nachfolgenden Aufruf weiter gereicht wird</param>
        /// <param name="func">die übergebene Delegate-Funktion leifert ein neues Objekt als Ergebniss.</param>
        static public IEnumerable<TResult> Select<TContext, TSource, TResult>(this IEnumerable<TSource> source,
            TContext context,
            Func<TContext, TSource, TResult> func)
        {
            // The context is passed unchanged with each item, and the projection stays deferred
            // like Enumerable.Select.
            return source.Select(item => func(context, item));
        }
        static public IEnumerable<TResult> Select<TContext, TSource, TResult>(this IEnumerable<TSource> source, 
            TContext context, 
            Func<TContext, TSource, int, TResult> func)
        {
            return source.Select((item, index) => func(context, item, index)); 
        }
        /// <summary>
        /// Erzwingt die Ausführung der letzten Stufe der Linq-to-Object Abfrage.
        /// </summary>
        /// <remarks>
        /// Das ist hilfreich, wenn z.B. bei delayed execution Objektdaten sich ändern, welche bereits verarbeitet wurden.
        /// Diese Methode sollte eigentlich direkt in LINQ-Bibliothek sein.
        /// </remarks>
        static public void Execute<TSource>(this IEnumerable<TSource> source)
        {
            // Pulls every element and discards it, so side effects queued by Do or Select run once
            // for this pass; the using block disposes the enumerator even if one of those actions
            // throws.
            using (var enumerator = source.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                }
            }
        }
        /// <summary>
        /// Eager counterpart of Do: the action runs immediately for each item, and no sequence is
        /// returned.
        /// </summary>
        static public void Execute<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
        {
            foreach (TSource item in source)
            {
                action(item);
            }
        }
        static public void Execute<TContext, TSource>(this IEnumerable<TSource> source, TContext context, Action<TContext, TSource> action)
        {
            foreach (TSource item in source)
            {
                action(context, item);
            }
        }

        /// <summary>
        /// True for an empty source; Any stops at the first element, so at most one element is
        /// pulled.
        /// </summary>
        public static bool None<TSource>(this IEnumerable<TSource> source)
        {
            return source.Any() == false;
        }
        /// <summary>
        /// Same as All with the negated predicate: true on an empty source, false as soon as one
        /// item matches.
        /// </summary>
        public static bool None<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            return source.All(item => !predicate(item));
        }
        public static bool All<TSource>(this IEnumerable<TSource> source, Func<TSource, int, bool> predicate)
        {
            // Collects the items that fail the indexed predicate and reports true when there are
            // none, so empty input gives true and enumeration stops at the first failure.
            return source.Where((sourceItem, index) => !predicate(sourceItem, index)).None();
        }
        public static bool All<TContext, TSource>(this IEnumerable<TSource> source, TContext context, Func<TContext, TSource, bool> predicate)
        {
            return source.All(item => predicate(context, item));
        }

    }
}
