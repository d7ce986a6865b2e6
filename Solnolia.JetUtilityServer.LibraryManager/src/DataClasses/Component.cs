/*
 * Base type for the nodes of a library tree, built from a TreePath that links each component to
 * its parent and root. Each setter compares the new value with the old one, updates a set of
 * default search keywords (type description, name, author, company, version string, path names),
 * marks the component modified and, where it affects ordering, tells the parent to re-sort.
 * Modification flags spread up through the parents. Locking uses the owning library's Gate, so all
 * components of one library share one lock. Equality rests on name plus path, and ordering on a
 * type priority and then the name.
 */
using System.Diagnostics.Contracts;

namespace Solnolia.JetUtilityServer.LibraryManager.DataClasses
{
	#region Using Directives

	using System;
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;

	using Solnolia.Common.Components.TreePath;
	using Solnolia.Common.Components.Reflection;
	using Solnolia.Common.ProductVersionInfo;
	using Solnolia.Common.Components.Extensions;
	using Solnolia.Common.Components.Comparer;
	using Solnolia.Common.Components.Keywords;

	#endregion

	/// <summary>
	/// 	Represents any component of a library.
	/// </summary>
	public class Component : INameable, IComponent, IEquatable<Component>, IComparable<Component>, IDisposable
	{
		#region Fields

		/// <summary>
		/// Lock used by components that have no Library at the root of their path; these detached
		/// components all share this one object.
		/// </summary>
		private static readonly object StaticSyncObject = new object();

		private Guid _id;
		private string _name;
		private DateTime _controlCreated;
		private TreePath<Component> _path;
		/// <summary>
		/// Starts true, so a new component counts as unsaved until something clears the flag.
		/// </summary>
		protected bool _isModified = true;
		private string _author;
		private string _company;
		private string _description;
		private ProductInfo _productInfo;
		protected HashSet<string> _defaultKeywords;
		protected HashSet<string> _userKeywords;

		#endregion

		#region Constructor

		protected Component()
		{
			this._id = Guid.NewGuid();
			this._name = string.Empty;
			this._controlCreated = DateTime.Now;
			this.SetPath(new TreePath<Component>{ Element = this });

			this._author = string.Empty;
			this._company = string.Empty;
			this._description = string.Empty;
			this._productInfo = ProductInfo.Current.Clone();

			// Replaces the keyword set, starting it with the result of ToDescription() for this
			// type.
			this._defaultKeywords = new HashSet<string>{ this.ToDescription() };
			this._userKeywords = new HashSet<string>();
		}

		#endregion

		/// <summary>
		/// Orders by type priority and then by name. For example, a Library (0) against a Control
		/// (3) gives -1, so libraries sort first. Two Controls fall through to a case-insensitive,
		/// current-culture name comparison. A null first argument always sorts first.
		/// </summary>
		internal static int Compare(Component first, Component second)
		{
			if (ReferenceEquals(first, null))
				return -1;
			if (ReferenceEquals(second, null))
				return 1;

			if (first == second || ReferenceEquals(first, second))
				return 0;

			uint firstPriority = GetSortingPriority(first);
			uint secondPriority = GetSortingPriority(second);

			if (firstPriority < secondPriority)
				return -1;
			if (firstPriority > secondPriority)
				return 1;

			if (first.Equals(second))
				return 0;

			return CopyOfStringComparer.Compare(first.Name, second.Name, StringComparison.CurrentCultureIgnoreCase);
		}

		/// <summary>
		/// Lower numbers sort earlier. Control is tested first, and any type not listed gets 4, so
		/// it sorts after controls.
		/// </summary>
		private static uint GetSortingPriority(Component component)
		{
			if (component is Control)
			{
				return 3;
			}
			if (component is Directory)
			{
				return 1;
			}
			if (component is Library)
			{
				return 0;
			}
			return 4;
		}

		#region Search

		/// <summary>
		/// Builds a detached probe component that has the given name and the parent's path, for
		/// lookups that rely on name-and-path equality. Returns null when childType doesn't derive
		/// from Component.
		/// </summary>
		internal static Component CreateSearchItem(Composite parent, String name, Type childType)
		{
			if (!childType.IsSubclassOf(typeof(Component)))
				return null;
			var result = Activator.CreateInstance(childType) as Component;

			if (ReferenceEquals(result, null))
				return null;
			result._name = name;
			// Sets the TreePath directly rather than through this class's SetPath, so the probe's
			// keyword set doesn't receive the path names.
			result.Path.SetPath(parent.Path.FullPath.ToArray());

			return result;
		}

		#endregion

		/// <summary>
		/// Safe to call more than once. Only the first call clears the keywords.
		/// </summary>
		public virtual void Dispose()
		{
			if (this.Disposed)
				return;
			this.Disposed = true;

			this.Clear();
		}

		/// <summary>
		/// Resets the default keywords to just the type description, which drops the name, author,
		/// company, version and path keywords.
		/// </summary>
		internal virtual void Clear()
		{
			_defaultKeywords = new HashSet<string>{ this.ToDescription() };
			_userKeywords = new HashSet<string>();
		}

		/// <summary>
		/// Creates an instance of the runtime type and copies the members into it. Id and path are
		/// not copied, so the clone keeps its own new Guid and has no parent.
		/// </summary>
		internal virtual Component Clone()
		{
			Component newItem = Activator.CreateInstance(GetType()) as Component;

			if (newItem == null)
				return null;

			bool success = newItem.CopyMembersFrom(this);

			if (!success)
				return null;

			return newItem;
		}

		/// <summary>
		/// Copies through the property setters so that the keywords are kept in step. ProductInfo
		/// is cloned and user keywords get a new set, but the Disposed flag is copied as it is.
		/// </summary>
		internal virtual bool CopyMembersFrom(Component other)
		{
			lock (Gate)
			{
				if (other == null)
					return false;

				Disposed = other.Disposed;

				Name = other.Name;
				ControlCreated = other.ControlCreated;
				Author = other.Author;
				Company = other.Company;
				Description = other.Description;
				ProductInfo = other.ProductInfo.Clone();
				this._userKeywords = new HashSet<string>(other.UserKeywords);
				this._isModified = true;

				return true;
			}
		}

		protected bool Disposed { get; private set; }

		public virtual bool IsModified
		{
			get
			{
				return this._isModified;
			}
			internal set
			{
				lock (Gate)
				{
					this._isModified = value;
					// Only true spreads upward. Setting a control's flag marks every ancestor up
					// to the library, while false stays local.
					if (this._isModified && this.Parent != null)
					{
						this.Parent.IsModified = true;
					}
				}
			}
		}

		public Guid Id
		{
			get
			{
				return _id;
			}
			internal set
			{
				lock (Gate)
				{
					// Id, Name and ControlCreated changes ask the parent to re-sort, but Author
					// and Company changes do not.
					if (!_id.Equals(value))
					{
						_id = value;
						this.IsModified = true;

						if (this.Parent != null)
						{
							this.Parent.NeedSorting = true;
						}
					}
				}
			}
		}

		public virtual string Name
		{
			get
			{
				return this._name;
			}
			internal set
			{
				lock (Gate)
				{
					if (!String.Equals(this._name, value))
					{
						// Swaps the old name keyword for the new one. A null name is stored as
						// empty and adds no keyword.
						this._defaultKeywords.Remove(this._name);
						if (value == null)
						{
							this._name = string.Empty;
						}
						else
						{
							this._defaultKeywords.Add(value);
							this._name = value;
						}

						this.IsModified = true;

						if (this.Parent != null)
						{
							this.Parent.NeedSorting = true;
						}
					}
				}
			}
		}

		public DateTime ControlCreated
		{
			get
			{
				return _controlCreated;
			}
			internal set
			{
				lock (Gate)
				{
					if (!_controlCreated.Equals(value))
					{
						_controlCreated = value;
						this.IsModified = true;
						if (this.Parent != null)
						{
							this.Parent.NeedSorting = true;
						}
					}
				}
			}
		}

		public TreePath<Component> Path
		{
			get
			{
				return this._path;
			}
		}

		private void SetPath(TreePath<Component> newPath)
		{
			// Removes the names along the old path from the keywords before adding the names along
			// the new path, so the keywords follow moves in the tree.
			if (!TreePath<Component>.IsEmpty(_path))
			{
				_path.FullPath.Select(comp => comp.Name).Execute(name => this._defaultKeywords.Remove(name));
			}

			_path = newPath;

			if (!TreePath<Component>.IsEmpty(_path))
			{
				_path.FullPath.Select(comp => comp.Name).Execute(name => this._defaultKeywords.Add(name));
			}
		}

		/// <summary>
		/// Rebuilds the path from the current Parent's path. When nothing differs it returns early
		/// and does not mark the component modified.
		/// </summary>
		public virtual void RecreatePath()
		{
			lock (Gate)
			{
				var newPath = new TreePath<Component> { Element = this };
				if (Parent != null)
				{
					newPath.SetPath(Parent.Path.FullPath.ToArray());
				}

				if (newPath.Equals(Path))
					return;

				SetPath(newPath);
				IsModified = true;
			}
		}

		public string Author
		{
			get
			{
				return this._author;
			}
			internal set
			{
				lock (Gate)
				{
					if (!String.Equals(_author, value))
					{
						this._defaultKeywords.Remove(this._author);
						if (value == null)
						{
							this._author = string.Empty;
						}
						else
						{
							this._defaultKeywords.Add(value);
							this._author = value;
						}

						this.IsModified = true;
					}
				}
			}
		}

		public string Company
		{
			get
			{
				return this._company;
			}
			internal set
			{
				lock (Gate)
				{
					if (!String.Equals(_company, value))
					{
						this._defaultKeywords.Remove(this._company);
						if (value == null)
						{
							this._company = string.Empty;
						}
						else
						{
							this._defaultKeywords.Add(value);
							this._company = value;
						}

						this.IsModified = true;
					}
				}
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
			internal set
			{
				lock (Gate)
				{
					this._description = value;
					this.IsModified = true;
				}
			}
		}

		public ProductInfo ProductInfo
		{
			get
			{
				return this._productInfo;
			}
			internal set
			{
				lock (Gate)
				{
					// The version keyword is the product version string at depth 3. Replacing the
					// info swaps the old version keyword for the new one.
					if (this._productInfo == null)
					{
						this._productInfo = value;
						this._defaultKeywords.Add(value.GetProductVersionString(3));
						this.IsModified = true;
					}
					else if (!this._productInfo.Equals(value))
					{
						this._defaultKeywords.Remove(this._productInfo.GetProductVersionString(3));
						if (!ReferenceEquals(value, null))
						{
							this._productInfo = value;
							this._defaultKeywords.Add(value.GetProductVersionString(3));
						}
						this.IsModified = true;
					}
				}
			}
		}

		/// <summary>
		/// Returns the live set, not a copy, so the lock only covers getting the reference.
		/// </summary>
		public IEnumerable<string> DefaultKeywords
		{
			get
			{
				lock (Gate)
				{
					return this._defaultKeywords;
				}
			}
		}

		public IEnumerable<string> UserKeywords
		{
			get
			{
				lock (Gate)
				{
					return this._userKeywords;
				}
			}
			internal set
			{
				lock (Gate)
				{
					this._userKeywords = new HashSet<string>(value);
					this.IsModified = true;
				}
			}
		}

		public bool ContainsKeyword(string value)
		{
			lock (Gate)
			{
				return this._defaultKeywords.Contains(value) || this._userKeywords.Contains(value);
			}
		}

		public bool AddUserKeyword(string keyword)
		{
			return this._userKeywords.Add(keyword);
		}

		public Library Library
		{
			get
			{
				// Null when the root of the path isn't a Library. Gate then falls back to the
				// shared static lock.
				return (Path != null) ? Path.Root as Library : null;
			}
		}

		public Composite Parent
		{
			get
			{
				return (Path != null) ? Path.Parent as Composite : null;
			}
			// Null builds a path that holds only this element. Otherwise the new path copies the
			// parent's full path.
			internal set
			{
				lock (Gate)
				{
					var newPath = new TreePath<Component> { Element = this };
					if (value != null)
					{
						newPath.SetPath(value.Path.FullPath.ToArray());
					}
					SetPath(newPath);
					this.IsModified = true;
				}
			}
		}

		#region IEquatable

		/// <summary>
		/// Equalses the specified other.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <returns>
		/// Property Name for each hierarchy-Level must be
		/// unique in each parent!
		/// </returns>
		public bool Equals(Component other)
		{
			if (ReferenceEquals(null, other))
				return false;
			if (ReferenceEquals(this, other))
				return true;

			// Two components are equal when name and path match. Equals(object) also requires the
			// same runtime type, but this overload does not.
			return Equals(other._name, this._name) && Equals(other._path, this._path);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((Component)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return ((_name != null ? _name.GetHashCode() : 0) * 397) ^ (_path != null ? _path.GetHashCode() : 0);
			}
		}
		#endregion

		#region IComparable

		public int CompareTo(Component other)
		{
			return Compare(this, other);
		}

		#endregion

		public override string ToString()
		{
			return Path.GetFullPath();
		}

		/// <summary>
		/// Counts the JVS objects.
		/// </summary>
		/// <param name="maxDataObjects">The maximum data objects.</param>
		public virtual int CountJvsObjects(int maxDataObjects)
		{
			// Returns -1 unless a derived type overrides it.
			return -1;
		}

		public bool IsDescendantOfComponent(Composite ancestor)
		{
			return this.Path.ContainsAncestor(ancestor);
		}

		/// <summary>
		/// Gets the gate object.
		/// </summary>
		public virtual object Gate
		{
			get
			{
				// The lock follows the component's current root, so moving it under a different
				// library changes which object Gate returns.
				var library = this.Library;
				if (library != null)
					return library.Gate;

				return StaticSyncObject;
			}
		}
	}
}
