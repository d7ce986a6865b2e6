/*
 * Parses a priority filter text such as "1,4-6,>=20" into the set of priority numbers it names,
 * then writes that set back as a compact, ascending list. Compute checks that the whole text
 * matches one regex built from six named term patterns. It then passes the match to one helper per
 * term kind; each helper reads its own group's captures and adds numbers to a shared
 * SortedSet<uint>. Open-ended upper forms stop at the priority list's last priority, so the
 * AlarmServiceFile property must be set before Compute is called. CreateSortedString finally folds
 * consecutive numbers into ranges.
 */
namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Defines the <see cref="PriorityChecker" />.
    /// </summary>
    public class PriorityChecker
    {
        /// <summary>
        /// The multi number pattern
        /// <example>4-23,3..10</example>
        /// </summary>
        private const string MultiNumberPattern = @"(?<MultiNumber>\s*\d+\s*(-|\.\.)\s*\d+\s*)";

        /// <summary>
        /// The single number pattern
        /// <example>23,10</example>
        /// </summary>
        private const string SingleNumberPattern = @"(?<SingleNumber>\s*\d+\s*)";

        /// <summary>
        /// The create then pattern
        /// <example>23<,>23</example>
        /// </summary>
        private const string CreateThenPattern = @"(?<CreateThen>(\s*\d+\s*<\s*)|\s*>\s*\d+\s*)";

        /// <summary>
        /// The smaller then pattern
        /// <example>23>,<23</example>
        /// </summary>
        private const string SmallerThenPattern = @"(?<SmallerThen>(\s*\d+\s*>\s*)|\s*<\s*\d+\s*)";

        /// <summary>
        /// The create equals then pattern
        /// <example>23<=,>=23</example>
        /// </summary>
        private const string CreateEqualsThenPattern = @"(?<CreateEqualsThen>(\s*\d+\s*<=\s*)|\s*>=\s*\d+\s*)";

        /// <summary>
        /// The smaller equals then pattern
        /// <example>23>=,<=23</example>
        /// </summary>
        private const string SmallerEqualsThenPattern = @"(?<SmallerEqualsThen>(\s*\d+\s*>=\s*)|\s*<=\s*\d+\s*)";

        /// <summary>
        /// The priority value regex pattern
        /// <example>any combination of patterns defined above</example>
        /// </summary>
        private const string PriorityValueRegexPattern =
            "((" +
            SmallerEqualsThenPattern +
            "|" +
            CreateEqualsThenPattern +
            "|" +
            SmallerThenPattern +
            "|" +
            CreateThenPattern +
            "|" +
            MultiNumberPattern +
            "|" +
            SingleNumberPattern +
            @")(,|.)?)+";

        /// <summary>
        /// Gets or sets the AlarmServiceFile.
        /// </summary>
        public AlarmServiceFile AlarmServiceFile { private get; set; }

        /// <summary>
        /// Calculates the sort order of the priorities.
        /// </summary>
        /// <param name="priorities">The priorities.</param>
        /// <param name="sortedPriorities">The sorted priorities.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool Compute(string priorities, out string sortedPriorities)
        {
            // sortedPriorities is null on every early false return; once the text has matched it
            // is a string, possibly empty.
            sortedPriorities = null;
            if (string.IsNullOrWhiteSpace(priorities))
            {
                return false;
            }
            // This is checked before any parsing, so input with no open-ended term still fails
            // when no AlarmServiceFile is set; the greater-than helpers read its
            // Root.PriorityList.
            if (this.AlarmServiceFile == null)
            {
                return false;
            }

            // The pattern repeats one or more terms, each optionally followed by one separator
            // character. Alternation is tried left to right, so the two-character operators <= and
            // >= are tried before < and >, and a range such as 4-23 before a lone number. Each
            // named group keeps one capture per term it matched, across all repetitions.
            var reg = new Regex(
                PriorityValueRegexPattern,
                RegexOptions.Singleline | RegexOptions.IgnoreCase);

            var match = reg.Match(priorities);
            // Requiring the match length to equal the input length means the match began at index
            // 0 and consumed every character; for example "5,abc" matches only its "5," prefix and
            // is rejected rather than partly applied.
            if (!match.Success || match.Length != priorities.Length)
            {
                return false;
            }

            // The SortedSet keeps the numbers ascending and drops duplicates, so overlapping terms
            // such as 3-6 and 5 add 5 only once, and the order of the Add calls below does not
            // change the result.
            var sortedSet = new SortedSet<uint>();
            AddSingleNumbers(match, sortedSet);
            AddMultiNumbers(match, sortedSet);
            AddGreaterThenNumbers(match, sortedSet);
            AddSmallerThenNumbers(match, sortedSet);
            AddGreaterEqualsThenNumbers(match, sortedSet);
            AddSmallerEqualsThenNumbers(match, sortedSet);

            // The string is empty when no term added a number, e.g. a number too large for uint, a
            // reversed range such as 10-4, or "<0"; Compute then returns false.
            sortedPriorities = CreateSortedString(sortedSet);
            return sortedPriorities.Length > 0;
        }

        /// <summary>
        /// Creates the sorted string.
        /// </summary>
        /// <param name="priorities">The priorities.</param>
        /// <returns>The <see cref="string"/>.</returns>
        private static string CreateSortedString(IEnumerable<uint> priorities)
        {
            var sb = new StringBuilder();
            if (!priorities.Any())
            {
                return sb.ToString();
            }
            // The loop walks the ascending numbers and tracks the current run from start to last;
            // a number that is not last + 1 closes the run. For {1,2,3,5,6,9}, runs 1-3 and 5-6
            // are written inside the loop and 9 after it, giving "1-3,5,6,9".
            uint start = priorities.First();
            uint last = start;
            // end holds the last number of the most recently written run and is -1 before any run
            // is written (hence long), so the final check still writes the only run of a set like
            // {4}.
            long end = -1;
            foreach (var next in priorities.Skip(1))
            {
                if (next == last + 1)
                {
                    last = next;
                    continue;
                }
                end = last;
                AddPriorities(start, last, sb);
                start = next;
                last = next;
            }

            // The final run is never written inside the loop, so it is written here.
            if (last > end)
            {
                AddPriorities(start, last, sb);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Adds the priorities.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <param name="sortedPriorities">The sortedPriorities.</param>
        private static void AddPriorities(uint start, uint end, StringBuilder sortedPriorities)
        {
            // A comma separates runs, so none precedes the first.
            if (sortedPriorities.Length > 0)
            {
                sortedPriorities.Append(",");
            }
            sortedPriorities.Append(start);
            // A run of two is written as "5,6" and a run of three or more as "1-3"; a run of one
            // writes only start.
            if (end == start + 1)
            {
                sortedPriorities.Append(",");
                sortedPriorities.Append(end);
            }
            else if (end > start + 1)
            {
                sortedPriorities.Append("-");
                sortedPriorities.Append(end);
            }
        }

        /// <summary>
        /// Adds the greater or equal then numbers.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <param name="priorities">The priorities.</param>
        private void AddGreaterEqualsThenNumbers(Match m, ISet<uint> priorities)
        {
            // Both "23<=" and ">=23" leave the number as the only non-empty piece after splitting
            // on the operators, so values[0] is the lower bound for either spelling.
            foreach (Capture single in m.Groups["CreateEqualsThen"].Captures)
            {
                var values = single.Value.Trim().Split(new[] { "<=", ">=" }, StringSplitOptions.RemoveEmptyEntries);
                uint number;
                if (uint.TryParse(values[0].Trim(), out number))
                {
                    var maxPriority = this.AlarmServiceFile.Root.PriorityList.GetLastPriority();
                    // The upper end is the alarm service file's last priority, so a bound above it
                    // adds nothing; the long counter lets the loop end even when the upper bound
                    // is the largest uint.
                    for (long cur = number; cur <= maxPriority; cur++)
                    {
                        priorities.Add((uint)cur);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the smaller or equal then numbers.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <param name="priorities">The priorities.</param>
        private static void AddSmallerEqualsThenNumbers(Match m, ISet<uint> priorities)
        {
            foreach (Capture single in m.Groups["SmallerEqualsThen"].Captures)
            {
                var values = single.Value.Trim().Split(new[] { "<=", ">=" }, StringSplitOptions.RemoveEmptyEntries);
                uint number;
                if (uint.TryParse(values[0].Trim(), out number))
                {
                    // "<=23" or "23>=" adds 0 through 23 inclusive, 24 numbers; the long counter
                    // lets the loop stop when number is uint.MaxValue.
                    for (long cur = 0; cur <= number; cur++)
                    {
                        priorities.Add((uint)cur);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the greater then numbers.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <param name="priorities">The priorities.</param>
        private void AddGreaterThenNumbers(Match m, ISet<uint> priorities)
        {
            foreach (Capture single in m.Groups["CreateThen"].Captures)
            {
                var values = single.Value.Trim().Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
                uint number;
                if (uint.TryParse(values[0].Trim(), out number))
                {
                    var maxPriority = this.AlarmServiceFile.Root.PriorityList.GetLastPriority();
                    // The range is strict, so ">23" starts at 24. number + 1L is a long, so a
                    // bound of uint.MaxValue gives an empty range instead of wrapping to 0.
                    for (long cur = number + 1L; cur <= maxPriority; cur++)
                    {
                        priorities.Add((uint)cur);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the smaller then numbers.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <param name="priorities">The priorities.</param>
        private static void AddSmallerThenNumbers(Match m, ISet<uint> priorities)
        {
            foreach (Capture single in m.Groups["SmallerThen"].Captures)
            {
                var values = single.Value.Trim().Split(new[] { "<", ">" }, StringSplitOptions.RemoveEmptyEntries);
                uint number;
                if (uint.TryParse(values[0].Trim(), out number))
                {
                    // The range is strict, so "<3" adds 0, 1 and 2 and "<0" adds nothing; a uint
                    // counter suffices because cur stays below number.
                    for (uint cur = 0; cur < number; cur++)
                    {
                        priorities.Add(cur);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the multi numbers.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <param name="priorities">The priorities.</param>
        private static void AddMultiNumbers(Match m, ISet<uint> priorities)
        {
            foreach (Capture multi in m.Groups["MultiNumber"].Captures)
            {
                // Splitting "4-23" or "3..10" on the range separator leaves the two bounds; the
                // group's pattern always holds two digit runs, so values[1] exists.
                var values = multi.Value.Trim().Split(new[] { "-", ".." }, StringSplitOptions.RemoveEmptyEntries);
                uint number;
                uint endNumber;
                if (uint.TryParse(values[0].Trim(), out number) && uint.TryParse(values[1].Trim(), out endNumber))
                {
                    // A start above the end, as in 10-4, adds nothing.
                    for (long cur = number; cur <= endNumber; cur++)
                    {
                        priorities.Add((uint)cur);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the single numbers.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <param name="priorities">The priorities.</param>
        private static void AddSingleNumbers(Match m, ISet<uint> priorities)
        {
            foreach (Capture single in m.Groups["SingleNumber"].Captures)
            {
                uint number;
                // Spaces captured around the number are trimmed; a number outside the uint range
                // fails TryParse and is skipped without error.
                if (uint.TryParse(single.Value.Trim(), out number))
                {
                    priorities.Add(number);
                }
            }
        }

        /// <summary>
        /// Traces the match.
        /// </summary>
        /// <param name="m">The m.</param>
        private static void TraceMatch(Match m)
        {
            // Writes whether the overall match and each named group succeeded, together with its
            // value and every capture. A group's Value is only its last capture, so the capture
            // list is what shows all terms.
            Trace.WriteLine("SingleMatch success: " + m.Success);
            Trace.WriteLine("SingleMatch value: " + m.Value);

            {
                var g = m.Groups["MultiNumber"];
                Trace.WriteLine("Group (MultiNumber) success: " + g.Success);
                Trace.WriteLine("Group (MultiNumber) Value: " + g.Value);
                foreach (Capture cap in g.Captures)
                {
                    Trace.WriteLine("GroupCap: " + cap.Value);
                }
            }
            {
                var g = m.Groups["SingleNumber"];
                Trace.WriteLine("Group (SingleNumber) success: " + g.Success);
                Trace.WriteLine("Group (SingleNumber) Value: " + g.Value);
                foreach (Capture cap in g.Captures)
                {
                    Trace.WriteLine("GroupCap: " + cap.Value);
                }
            }
            {
                var g = m.Groups["CreateThen"];
                Trace.WriteLine("Group (CreateThen) success: " + g.Success);
                Trace.WriteLine("Group (CreateThen) Value: " + g.Value);
                foreach (Capture cap in g.Captures)
                {
                    Trace.WriteLine("GroupCap: " + cap.Value);
                }
            }
            {
                var g = m.Groups["SmallerThen"];
                Trace.WriteLine("Group (SmallerThen) success: " + g.Success);
                Trace.WriteLine("Group (SmallerThen) Value: " + g.Value);
                foreach (Capture cap in g.Captures)
                {
                    Trace.WriteLine("GroupCap: " + cap.Value);
                }
            }
            {
                var g = m.Groups["CreateEqualsThen"];
                Trace.WriteLine("Group (CreateEqualsThen) success: " + g.Success);
                Trace.WriteLine("Group (CreateEqualsThen) Value: " + g.Value);
                foreach (Capture cap in g.Captures)
                {
                    Trace.WriteLine("GroupCap: " + cap.Value);
                }
            }
            {
                var g = m.Groups["SmallerEqualsThen"];
                Trace.WriteLine("Group (SmallerEqualsThen) success: " + g.Success);
                Trace.WriteLine("Group (SmallerEqualsThen) Value: " + g.Value);
                foreach (Capture cap in g.Captures)
                {
                    Trace.WriteLine("GroupCap: " + cap.Value);
                }
            }
        }
    }
}
