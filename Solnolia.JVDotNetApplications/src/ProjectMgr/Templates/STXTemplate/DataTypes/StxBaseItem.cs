using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Solnolia.Common.Components.Generics;
using Solnolia.Controls.TreeListView.Tree;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
    [ComVisible( false )]
    public class StxBaseItem : IDisposable, ICloneable, IJvTextFragmentSearchable, IComparable<StxBaseItem>, IEquatable<StxBaseItem>
    {
        #region Constructors
        protected StxBaseItem( )
        {
        }

        private StxBaseItem( string name )
        {
            this.Name = name;
        }

        #endregion

        protected static StxBaseItem CreateNameSearchItem( string name )
        {
            return new StxBaseItem( name );
        }

        #region IDisposable Members

        public virtual void Dispose( )
        {
            if( !this._disposed )
                this._disposed = true;
        }
        #endregion

        #region ICloneable Members
        public virtual object Clone( )
        {
            return null;
        }
        #endregion

        #region StxNodeBase Members
        public string GetSearchString( )
        {
            return this.GetFullTreePathName( addScopeName: true );
        }

        public string GetFullTreePathName( bool addScopeName )
        {
            var treePathString = new StringBuilder( 50 );
            var itemQueue = new Stack<StxBaseItem>( );

            for( StxBaseItem item = this; item != null; item = item.Parent )
            {
                if( string.IsNullOrEmpty( item.Name ) )
                    continue;

                itemQueue.Push( item );
            }

            if( itemQueue.Count > 0 )
            {
                var item = itemQueue.Pop( );
                if( item is StxScopeItem )
                {
                    if( addScopeName )
                    {
                        treePathString.Append( item.Name );
                        treePathString.Append( TreeSeparator );
                    }
                }
                else
                {
                    treePathString.Append( item.Name );
                    if( !( item is StxArrayItem ) )
                    {
                        treePathString.Append( TreeSeparator );
                    }
                }

                while( itemQueue.Count > 0 )
                {
                    item = itemQueue.Pop( );
                    treePathString.Append( item.Name );
                    if( !( item is StxArrayItem ) )
                    {
                        treePathString.Append( TreeSeparator );
                    }
                }
                if( !( item is StxArrayItem ) && treePathString.Length > 0 )
                    treePathString.Length = treePathString.Length - 1;
            }

            return treePathString.ToString( );
        }

        public virtual StxBaseItem CopyMembersTo( StxBaseItem other )
        {
            if( other == null )
                return null;

            other.Name = Name;
            other.StxType = StxType;
            other.Description = Description;
            other.RelativeRegisterAddress = this._relativeRegisterAddress;
            return other;
        }

        public override string ToString( )
        {
            return this.StxType.ToString( );
        }
        #endregion

        #region IEquatable Members
        public virtual bool Equals( StxBaseItem other )
        {
            if( ReferenceEquals( null, other ) )
                return false;
            if( ReferenceEquals( this, other ) )
                return true;

            return Equals( other.Name, Name ) && Equals( other._stxType, _stxType ) && this.GetSearchString( ).Equals( other.GetSearchString( ) );
        }

        public override bool Equals( object obj )
        {
            if( ReferenceEquals( null, obj ) ) return false;
            if( ReferenceEquals( this, obj ) ) return true;
            if( obj.GetType( ) != GetType( ) ) return false;
            return Equals( (StxBaseItem)obj );
        }

        public override int GetHashCode( )
        {
            unchecked
            {
                int result = ( Name != null ? Name.GetHashCode( ) : 0 );
                result = ( result * 397 ) ^ ( _stxType != null ? _stxType.GetHashCode( ) : 0 );
                result = ( result * 397 ) ^ ( this._treePath != null ? this.GetSearchString( ).GetHashCode( ) : 0 );
                return result;
            }
        }
        #endregion

        public void SetSorter( SortingParameter sorting, bool sortAscending )
        {
            if( Comparer.SetComparer( sorting, sortAscending ) && this.Scope != null )
                this.Scope.ChildrenUnsorted = true;
        }

        #region IComparable Members
        public virtual int CompareTo( StxBaseItem other )
        {
            return Comparer.ActiveComparer( this, other );
        }
        #endregion

        #region Fields and Properties
        protected readonly object SyncObject = new object( );
        protected static readonly StxItemComparer Comparer = new StxItemComparer( );
        internal const char TreeSeparator = '.';

        private bool _disposed;
        private TreePath _treePath = TreePath.Empty;
        protected bool _absoluteRegisterAddressComputed;

        private int _absoluteRegisterAddress = -1;
        private int _relativeRegisterAddress = -1;
        protected int _size = -1;
        protected bool SizeComputed;
        private IStxType _stxType;


        /// <summary>
        /// 
        /// Gets or sets the name.
        /// 
        /// </summary>
        /// <value> The name. </value>
        public string Name { get; set; }

        /// <summary>
        /// 
        /// Gets or sets the description.
        /// 
        /// </summary>
        /// <value> The description. </value>
        public string Description { get; set; }

        /// <summary>
        /// 
        /// The name to display.
        /// 
        /// </summary>
        /// <value> A string. </value>
        public virtual string DisplayName { get { return this.Name; } }

        /// <summary>
        /// 
        /// The name of the StxType.
        /// 
        /// </summary>
        /// <value> The name of the type. </value>
        public string TypeName
        {
            get
            {
                if( this._stxType == null )
                    return Name;

                return this._stxType.DisplayName;
            }
        }

        /// <summary>
        /// 
        /// The StxTree Path.
        /// 
        /// </summary>
        /// <value> A TreePath. </value>
        public TreePath TreePath
        {
            get
            {
                if( this._treePath == null || this._treePath.Equals( TreePath.Empty ) )
                {
                    if( this.Parent == null )
                    {
                        this._treePath = TreePath.Empty;
                    }
                    else
                    {
                        var treePathDeque = new Stack<object>( );
                        StxBaseItem tmpScope = this;
                        while( tmpScope != null && !( tmpScope is StxScopeItem ) )
                        {
                            treePathDeque.Push( tmpScope );
                            tmpScope = tmpScope.Parent;
                        }
                        if( tmpScope != null )
                            treePathDeque.Push( tmpScope );
                        this._treePath = new TreePath( treePathDeque.ToArray( ) );
                    }
                }

                return this._treePath;
            }
            set { this._treePath = value; }
        }

        /// <summary>
        /// 
        /// Gets or sets the relative address. A value below Zero is defined as not inited
        /// 
        /// </summary>
        /// <value> A int. </value>
        public int RelativeRegisterAddress
        {
            get { return this._relativeRegisterAddress; }
            set
            {
                this._relativeRegisterAddress = value;
                this._absoluteRegisterAddressComputed = false;
            }
        }

        /// <summary>
        /// 
        /// Returns the address.
        /// 
        /// </summary>
        /// <value> The register address string. </value>
        public virtual string RegisterAddressString { get { return this.AbsoluteRegisterAddress.ToString( ); } }


        /// <summary>
        /// 
        /// Gets the absolute address. A value below Zero is defined as not inited.
        /// 
        /// </summary>
        /// <value> A int. </value>
        public int AbsoluteRegisterAddress
        {
            get
            {
                return ComputeRegisterAddress( ) ? this._absoluteRegisterAddress : -1;
            }
            set
            {
                if( value < 0 )
                    return;

                this._absoluteRegisterAddress = value;
                this._absoluteRegisterAddressComputed = true;
            }
        }

        /// <summary>
        /// 
        /// Sets the address string.
        /// 
        /// </summary>
        /// <param name="registerAddressString"> . </param>
        /// <returns> true if it succeeds, false if it fails. </returns>
        public bool SetRelativeRegisterAddress( string registerAddressString )
        {
            if( !SetAddressString( registerAddressString, ref this._relativeRegisterAddress ) )
                return false;

            this._absoluteRegisterAddressComputed = false;
            return true;
        }

        /// <summary>
        /// 
        /// Sets the address string.
        /// 
        /// </summary>
        /// <param name="registerAddressString"> . </param>
        /// <param name="address">               [in,out] . </param>
        /// <returns> true if it succeeds, false if it fails. </returns>
        protected virtual bool SetAddressString( string registerAddressString, ref int address )
        {
            address = -1;
            if( string.IsNullOrEmpty( registerAddressString ) )
                return false;

            if( int.TryParse( registerAddressString, out address ) )
                return true;

            address = -1;
            return false;
        }

        /// <summary>
        /// 
        /// computes the absolute register address with its parent(s)
        /// 
        /// </summary>
        /// <returns> true if the absolute address is set! </returns>
        public virtual bool ComputeRegisterAddress( )
        {
            if( !this._absoluteRegisterAddressComputed )
            {
                if( this.Parent == null || this.Parent is StxScopeItem )
                {
                    this._absoluteRegisterAddress = this._relativeRegisterAddress;
                }
                else
                {
                    int parentAbsoluteAddress = this.Parent.AbsoluteRegisterAddress;
                    if( parentAbsoluteAddress < 0 )
                        return false;

                    if( this._relativeRegisterAddress < 0 )
                    {
                        this._absoluteRegisterAddress = parentAbsoluteAddress;
                    }
                    else
                    {
                        this._absoluteRegisterAddress = parentAbsoluteAddress + this._relativeRegisterAddress;
                    }
                }
                this._absoluteRegisterAddressComputed = true;
            }

            return this._absoluteRegisterAddressComputed;
        }

        /// <summary>
        /// 
        /// Gets the Size of this item in bytes, if possible.
        /// 
        /// </summary>
        /// <value> An int. </value>
        public virtual int Size
        {
            get
            {
                if( this.SizeComputed )
                    return this._size;

                if( this.StxType != null )
                {
                    this._size = this.StxType.Size;
                    if( this._size > -1 )
                        this.SizeComputed = true;
                }

                return this._size;
            }
        }

        /// <summary>
        /// 
        /// Gets or sets the type of the stx.
        /// 
        /// </summary>
        /// <value> The type of the stx. </value>
        public IStxType StxType
        {
            get { return this._stxType; }
            set
            {
                if( this._stxType == null )
                {
                    this._stxType = value;
                }
            }
        }

        /// <summary>
        /// 
        /// Returns the first instance of StxScope that is found in this item or its ancestors.
        /// 
        /// </summary>
        /// <value> The scope. </value>
        internal StxScopeItem Scope
        {
            get
            {
                return this.GetTypedAncestor<StxScopeItem>( );
            }
        }

        /// <summary>
        /// 
        /// Retrieves the first ancestor of this struct for which TItemType is true.
        /// 
        /// </summary>
        /// <typeparam name="TItemType"> Type of the item type. </typeparam>
        /// <returns> The typed ancestor. </returns>
        private TItemType GetTypedAncestor<TItemType>( ) where TItemType : StxCompositeBaseItem
        {
            for( StxBaseItem item = this; item != null; item = item.Parent )
            {
                var typedItem = item as TItemType;
                if( !GenericTypeHelper.IsDefaultValue( typedItem ) )
                    return typedItem;
            }
            return default( TItemType );
        }

        /// <summary>
        /// 
        /// Gets or sets the parent.
        /// 
        /// </summary>
        /// <value> The parent. </value>
        public virtual StxCompositeBaseItem Parent { get; set; }
        #endregion

        #region interface
        public virtual bool IsLeaf( )
        {
            return true;
        }

        /// <summary>
        /// 
        /// returns next sibling.
        /// 
        /// </summary>
        /// <returns> Null if it fails, else the next sibling. </returns>
        public StxBaseItem GetNextSibling( )
        {
            if( this.Parent == null || !this.Parent.HasChildren( ) )
                return null;

            int childIndex = this.Parent.GetIndexOfChild( this );
            if( childIndex >= 0 && childIndex < this.Parent.ChildrenCount( ) - 1 )
                return this.Parent.GetChildWithIndex( childIndex + 1 );

            return null;
        }          
  
        /// <summary>
        /// 
        /// Compute item.
        /// 
        /// </summary>
        /// <returns> true if it succeeds, false if it fails. </returns>
        public virtual bool ComputeItem( )
        {
            return true;
        }

        public virtual void SetItemComputed() {}
        #endregion
    }
}
