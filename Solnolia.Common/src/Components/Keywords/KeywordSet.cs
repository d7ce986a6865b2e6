using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Solnolia.Common.Components.Keywords
{
    /// <summary>
    /// Take a string like: ("first" OR "second") AND "third and fourth"
    /// This is a group of parenthetized expressions combined by a logical operator
    /// </summary>
    public class KeywordSet : IKeywordSet, IEquatable<IKeywordSet>
    {
        /// <summary>
        /// Trace source shared by all keyword parsers.
        /// </summary>
        private static readonly TraceSource Tracer;
        static KeywordSet() { Tracer = new TraceSource( "KeywordSet" ); }

        /// <summary>
        /// Creates a keyword set from the given keyword string.
        /// A null or white space keyword leaves the set empty.
        /// </summary>
        /// <param name="keyword">This is a keyword, the string is available.</param>
        public KeywordSet(string keyword)
        {
            if(!string.IsNullOrWhiteSpace(keyword))
            {
                KeywordParser = new KeywordParser
                {
                    Tracer = Tracer,
                    Text = new StringBuilder(keyword)
                };
            }
        }

        /// <summary>
        /// State of the KeywordSet
        /// </summary>
        private KeywordParser KeywordParser { get; set; }

        /// <summary>
        /// The keyword given in the constructor.
        /// </summary>
        public string Keyword
        {
            get
            {
                return Empty ? string.Empty : KeywordParser.Text.ToString();
            }
        }

        /// <summary>
        /// IF no keyword given or parser returns false because of error
        /// </summary>
        public bool Empty
        {
            get { return null == KeywordParser || false == KeywordParser.Parse(); }
        }

        /// <summary>
        /// A string representation of this object, beginning with the keyword
        /// </summary>
        /// <returns>string representation of the object</returns>
        public override string ToString()
        {
            return Empty ? base.ToString() : "KeywordSet: " + GetKeywordString();
        }

        /// <summary>
        /// The inner expressions of the keyword, separated by spaces.
        /// </summary>
        /// <returns>string representation of the expressions, empty if there are none</returns>
        public string GetKeywordString()
        {
            if(Empty)
            {
                return string.Empty;
            }

            if(1 > KeywordParser.Expression.InnerExpressions.Count)
            {
                return string.Empty;
            }

            var stringBuilder = new StringBuilder();

            foreach(var expression in
                KeywordParser.Expression.InnerExpressions)
            {
                stringBuilder.Append( expression );
                stringBuilder.Append( " " );
            }

            stringBuilder.Length = stringBuilder.Length - 1;

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Is equal to other keyword.
        /// </summary>
        /// <param name="other">Another keyword set, for example: keyword1 OR keyword2</param>
        /// <returns>if keyword strings match</returns>
        public bool Equals(IKeywordSet other)
        {
            if(ReferenceEquals( null, other ))
            {
                return false;
            }
            if(ReferenceEquals( this, other ))
            {
                return true;
            }
            return Equals( other.Keyword, Keyword );
        }

        /// <summary>
        /// Is equal to obj
        /// </summary>
        /// <param name="obj">Another obj to compare to</param>
        /// <returns>true if both are type IKeywordSet and IKeywordSet.Keyword members are equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            if(ReferenceEquals( null, obj ))
            {
                return false;
            }
            if(ReferenceEquals( this, obj ))
            {
                return true;
            }
            if(!(obj is IKeywordSet))
            {
                return false;
            }
            return Equals( (IKeywordSet) obj );
        }

        /// <summary>
        /// Overriden so we can agree with Equals
        /// </summary>
        /// <returns>int the same if two keyword strings are equal.</returns>
        public override int GetHashCode()
        {
            return null == Keyword ? 0 : Keyword.GetHashCode();
        }

        /// <summary>
        /// Gets all directly descendant components of TComponent root.
        /// </summary>
        /// <typeparam name="TComponent">A type of Component.</typeparam>
        /// <param name="root">TComponent type of Composite. Root node to evaluate from</param>
        /// <returns>IEnumerable of types of TComponent. All of which are descendants of root.</returns>
        public IEnumerable<TComponent> GetMatchedDescendants<TComponent>(IComposite<TComponent> root) where TComponent : class, IComponent
        {
            return !Empty ? root.GetEnumerableDescendants().Where(IsMatch) : root.GetEnumerableChildren();
        }

        /// <summary>
        /// Evaluates if component is matched by this keyword.
        /// </summary>
        /// <typeparam name="TComponent">The object type of test, must implement IComponent</typeparam>
        /// <param name="component">Type TComponent to run this keyword against. For example, a folder, named, doc1.</param>
        /// <returns>TRUE if the component matches this keyword.</returns>
        public bool IsMatch<TComponent>(TComponent component) where TComponent : class, IComponent
        {
            bool result;

            if(Empty)
            {
                result = true;
            }
            else
            {
                if(ReferenceEquals( null, component ))
                {
                    result = false;
                }
                else
                {
                    lock(component.Gate)
                    {
                        result = KeywordParser.Expression.Match( component );
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Evaluates each item in components
        /// </summary>
        /// <typeparam name="TComponent">The object type of test, must implement IComponent</typeparam>
        /// <param name="components">Type TComponent to run this keyword against. For example, a folder, named, doc1.</param>
        /// <returns>Items from components that match this keyword.</returns>
        public IEnumerable<TComponent> Matches<TComponent>(IEnumerable<TComponent> components) where TComponent : class, IComponent
        {
            return !Empty ? components.Where(IsMatch) : components;
        }

        #region Events
        /// <summary>
        /// Raised with the matching components when components were renamed.
        /// </summary>
        public event Action<KeywordSet, IEnumerable<IComponent>> ComponentsRenamed;

        /// <summary>
        /// Raised with the matching components when components were changed.
        /// </summary>
        public event Action<KeywordSet, IEnumerable<IComponent>> ComponentsChanged;

        /// <summary>
        /// Raised with the matching components when components were added.
        /// </summary>
        public event Action<KeywordSet, IEnumerable<IComponent>> ComponentsAdded;

        /// <summary>
        /// Raised with the matching components when components were removed.
        /// </summary>
        public event Action<KeywordSet, IEnumerable<IComponent>> ComponentsRemoved;

        /// <summary>
        /// Checks types and whether event is null before calling event
        /// </summary>
        /// <typeparam name="TComponent">The type of object that implements IComponent. Must match IComponents or IComposite.</typeparam>
        /// <param name="action">Event raised to responders.</param>
        /// <param name="components">List of components.</param>
        private void SendEvent<TComponent>(Action<KeywordSet, IEnumerable<IComponent>> action, IEnumerable<TComponent> components) where TComponent : class, IComponent
        {
            if(null != components && null != action)
            {
                action(this, Matches(components));
            }
        }

        /// <summary>
        /// A component directly affects this, and must therefore have an action.
        /// </summary>
        /// <param name="components">List of components, type TComponent.</param>
        public void OnComponentsRenamed<TComponent>(IEnumerable<TComponent> components) where TComponent : class, IComponent
        {
            SendEvent( ComponentsRenamed, components );
        }

        /// <summary>
        /// A component directly affects this, and must therefore have an action.
        /// </summary>
        /// <param name="components">List of components, type TComponent.</param>
        public void OnComponentsRemoved<TComponent>(IEnumerable<TComponent> components) where TComponent : class, IComponent
        {
            SendEvent( ComponentsRemoved, components );
        }

        /// <summary>
        /// A component directly affects this, and must therefore have an action.
        /// </summary>
        /// <param name="components">List of components, type TComponent.</param>
        public void OnComponentsChanged<TComponent>(IEnumerable<TComponent> components)  where TComponent : class, IComponent
        {
            SendEvent( ComponentsChanged, components );
        }

        /// <summary>
        /// A component directly affects this, and must therefore have an action.
        /// </summary>
        /// <param name="components">List of components, type TComponent.</param>
        public void OnComponentsAdded<TComponent>(IEnumerable<TComponent> components) where TComponent : class, IComponent
        {
            SendEvent( ComponentsAdded, components );
        }
        #endregion
    }
}
