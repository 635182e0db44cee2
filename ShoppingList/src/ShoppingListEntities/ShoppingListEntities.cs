/*
 * Defines a LINQ to SQL data context and four table-mapped entity classes, with column types and
 * keys taken from the mapping attributes. Product and ShoppingList each own an EntitySet of
 * ShoppingListProduct rows. The attach and detach callbacks of that set write the parent reference
 * onto the child, so the two ends of the link stay consistent. ProductElement holds its
 * ShoppingListId and ProductId only as plain Guid columns, with no association. Every column
 * setter compares the new value with the old one, raises PropertyChanging, stores the value and
 * then raises PropertyChanged, and this sequence is what lets the DataContext track changes for
 * SubmitChanges.
 */
#pragma warning disable 1591

namespace ShoppingListEntities
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The DataContext reads its table and column layout from the attributes on the entity classes
	/// below, through the attribute mapping source.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="AnalyticsDataModel")]
	public class ShoppingListDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// This static field is shared by every context built with the one-argument constructor, so
		/// all of those contexts use the same attribute mapping instead of creating a new one each
		/// time.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
    /// <summary>
    /// The connection is passed unchanged to the base DataContext, together with the shared
    /// attribute mapping.
    /// </summary>
    public ShoppingListDataContext(string connection) : 
    		base(connection, mappingSource)
    {
    }
    
    /// <summary>
    /// Lets a caller supply a different mapping source; inside this constructor the parameter hides
    /// the static field of the same name.
    /// </summary>
    public ShoppingListDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
    		base(connection, mappingSource)
    {
    }

		/// <summary>
		/// Calls GetTable on every read; queries on products, and products queued for insert or
		/// delete, go through the Table&lt;Product&gt; it returns.
		/// </summary>
		public System.Data.Linq.Table<Product> Products
		{
			get
			{
				return this.GetTable<Product>();
			}
		}
		
		/// <summary>
		/// Gives access to the ProductElement rows, which link a shopping list and a product only
		/// through their Guid columns.
		/// </summary>
		public System.Data.Linq.Table<ProductElement> ProductElements
		{
			get
			{
				return this.GetTable<ProductElement>();
			}
		}
		
		/// <summary>
		/// Gives access to the ShoppingList rows; each row also exposes its ShoppingListProduct
		/// children through the association below.
		/// </summary>
		public System.Data.Linq.Table<ShoppingList> ShoppingLists
		{
			get
			{
				return this.GetTable<ShoppingList>();
			}
		}
		
		/// <summary>
		/// Gives access to the ShoppingListProduct rows, which Product and ShoppingList reach
		/// through their EntitySet associations.
		/// </summary>
		public System.Data.Linq.Table<ShoppingListProduct> ShoppingListProducts
		{
			get
			{
				return this.GetTable<ShoppingListProduct>();
			}
		}
	}
}
#pragma warning restore 1591

namespace ShoppingListEntities {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The TableAttribute gives no Name, so the table takes the class name, Product.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class Product : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single cached argument with an empty property name is raised before every change,
		/// because change tracking only needs to know that the entity is about to change, not which
		/// property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _ProductId;
		
		private string _Name;
		
		private System.Nullable<double> _Amount;
		
		private string _ImageUri;
		
		private string _Note;
		
		private string _DischargeDate;
		
		/// <summary>
		/// This set holds the ShoppingListProduct rows whose ProductId matches this product's
		/// ProductId, and the constructor sets it up.
		/// </summary>
		private EntitySet<ShoppingListProduct> _ShoppingListProducts;

		public Product()
		{
			// Once this is wired, adding a row to the set calls attach_ShoppingListProducts, which
			// sets the row's Product to this product, and removing a row calls detach, which
			// clears it.
			this._ShoppingListProducts = new EntitySet<ShoppingListProduct>(new Action<ShoppingListProduct>(this.attach_ShoppingListProducts), new Action<ShoppingListProduct>(this.detach_ShoppingListProducts));
		}
		
		/// <summary>
		/// This primary key is not generated by the database, so the caller must assign a Guid
		/// before the product is inserted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				// An unchanged value returns early, so assigning the same value again raises no
				// events and does not mark the entity as modified.
				if ((this._ProductId != value))
				{
					// Changing must fire before the field is overwritten, so the tracker can still
					// see the old values; Changed fires after the new value is stored.
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		/// <summary>
		/// NChar is a fixed-length type, so a name longer than 20 characters does not fit the
		/// column, and a shorter name can come back padded with trailing spaces.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NChar(20) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		/// <summary>
		/// Amount is nullable to match the nullable Float column, unlike ProductElement.Amount.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Amount", DbType="Float")]
		public System.Nullable<double> Amount
		{
			get
			{
				return this._Amount;
			}
			set
			{
				// Comparing two nullables with != treats null as a value of its own: null against
				// 2.5 counts as a change, while null against null does not.
				if ((this._Amount != value))
				{
					this.SendPropertyChanging();
					this._Amount = value;
					this.SendPropertyChanged("Amount");
				}
			}
		}
		
		/// <summary>
		/// The fixed-length NChar(100) column limits an image URI to 100 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageUri", DbType="NChar(100)")]
		public string ImageUri
		{
			get
			{
				return this._ImageUri;
			}
			set
			{
				if ((this._ImageUri != value))
				{
					this.SendPropertyChanging();
					this._ImageUri = value;
					this.SendPropertyChanged("ImageUri");
				}
			}
		}
		
		/// <summary>
		/// The fixed-length NChar(50) column limits a note to 50 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Note", DbType="NChar(50)")]
		public string Note
		{
			get
			{
				return this._Note;
			}
			set
			{
				if ((this._Note != value))
				{
					this.SendPropertyChanging();
					this._Note = value;
					this.SendPropertyChanged("Note");
				}
			}
		}
		
		/// <summary>
		/// The date is stored as text of at most 10 characters and cannot be null, so a value must
		/// be set before the product is inserted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DischargeDate", DbType="NVarChar(10) NOT NULL", CanBeNull=false)]
		public string DischargeDate
		{
			get
			{
				return this._DischargeDate;
			}
			set
			{
				if ((this._DischargeDate != value))
				{
					this.SendPropertyChanging();
					this._DischargeDate = value;
					this.SendPropertyChanged("DischargeDate");
				}
			}
		}
		
		/// <summary>
		/// The association matches this ProductId against ShoppingListProduct.ProductId. With the
		/// NO ACTION delete rule, a database created from this mapping refuses to delete a product
		/// that is still referenced by ShoppingListProduct rows.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_ShoppingListProduct_Product", Storage="_ShoppingListProducts", ThisKey="ProductId", OtherKey="ProductId", DeleteRule="NO ACTION")]
		public EntitySet<ShoppingListProduct> ShoppingListProducts
		{
			get
			{
				return this._ShoppingListProducts;
			}
			set
			{
				// Assign copies the given rows into the existing set instead of replacing the
				// field, so the attach and detach callbacks stay wired.
				this._ShoppingListProducts.Assign(value);
			}
		}

				/// <summary>
				/// This backing delegate is read by SendPropertyChanging and updated by the
				/// lock-free add and remove accessors below.
				/// </summary>
				private PropertyChangingEventHandler _PropertyChanging;

				private PropertyChangedEventHandler _PropertyChanged;

				/// <summary>
				/// The handler is added without a lock: the current delegate is read, combined with
				/// the new handler, and swapped in only if the field has not changed in the
				/// meantime.
				/// </summary>
				public event PropertyChangingEventHandler PropertyChanging
				{
					add
					{
						PropertyChangingEventHandler handler;
						PropertyChangingEventHandler oldHandler = _PropertyChanging;
						do
						{
							handler = oldHandler;
							PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)global::System.Delegate.Combine(handler, value);
							// If another thread adds handler B between the read and the swap,
							// CompareExchange returns B's delegate, which is not equal to handler.
							// The loop then runs again and combines onto the delegate that already
							// includes B, so neither handler is lost.
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, newHandler, handler);
						} while ((oldHandler != handler));
					}
					// Removal uses the same read, compute and CompareExchange retry loop, built on
					// Delegate.Remove.
					remove
					{
						PropertyChangingEventHandler handler;
						PropertyChangingEventHandler oldHandler = _PropertyChanging;
						do
						{
							handler = oldHandler;
							PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)global::System.Delegate.Remove(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, newHandler, handler);
						} while ((oldHandler != handler));
					}
				}

				/// <summary>
				/// The PropertyChanged subscription uses the same lock-free retry pattern as
				/// PropertyChanging.
				/// </summary>
				public event PropertyChangedEventHandler PropertyChanged
				{
					add
					{
						PropertyChangedEventHandler handler;
						PropertyChangedEventHandler oldHandler = _PropertyChanged;
						do
						{
							handler = oldHandler;
							PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)global::System.Delegate.Combine(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, newHandler, handler);
						} while ((oldHandler != handler));
					}
					remove
					{
						PropertyChangedEventHandler handler;
						PropertyChangedEventHandler oldHandler = _PropertyChanged;
						do
						{
							handler = oldHandler;
							PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)global::System.Delegate.Remove(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, newHandler, handler);
						} while ((oldHandler != handler));
					}
				}

				/// <summary>
				/// Runs from every setter and from the association callbacks, and does nothing when
				/// there are no subscribers.
				/// </summary>
				protected virtual void SendPropertyChanging()
				{
					if ((this._PropertyChanging != null))
					{
						this._PropertyChanging(this, emptyChangingEventArgs);
					}
				}

				/// <summary>
				/// Unlike the changing notification, each call allocates new arguments that carry
				/// the actual property name, so bound views know which value to refresh.
				/// </summary>
				protected virtual void SendPropertyChanged(String propertyName)
				{
					if ((this._PropertyChanged != null))
					{
						this._PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
					}
				}
				
		/// <summary>
		/// The parent raises Changing before the child's Product is pointed back at this product.
		/// </summary>
		private void attach_ShoppingListProducts(ShoppingListProduct entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		/// <summary>
		/// Called when a row leaves the set; clearing the row's Product breaks the back link on the
		/// child side.
		/// </summary>
		private void detach_ShoppingListProducts(ShoppingListProduct entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
	}
	
	/// <summary>
	/// This entity has no associations: it links to a shopping list and a product only through the
	/// raw Guid columns below.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class ProductElement : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private double _Amount;
		
		private double _Cost;
		
		private System.Guid _ShoppingListId;
		
		private System.Guid _ProductId;
		
		public ProductElement()
		{
		}
		
		/// <summary>
		/// Id is an identity column filled in by the database. AutoSync OnInsert copies the
		/// generated value back into Id after SubmitChanges inserts the row, so any Id set before
		/// the insert is not used.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Amount is non-nullable here, so a new row stores 0 unless the caller sets a value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Amount", DbType="Float NOT NULL")]
		public double Amount
		{
			get
			{
				return this._Amount;
			}
			set
			{
				if ((this._Amount != value))
				{
					this.SendPropertyChanging();
					this._Amount = value;
					this.SendPropertyChanged("Amount");
				}
			}
		}
		
		/// <summary>
		/// Cost is likewise a required Float and defaults to 0 on a new instance.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cost", DbType="Float NOT NULL")]
		public double Cost
		{
			get
			{
				return this._Cost;
			}
			set
			{
				if ((this._Cost != value))
				{
					this.SendPropertyChanging();
					this._Cost = value;
					this.SendPropertyChanged("Cost");
				}
			}
		}
		
		/// <summary>
		/// This is a plain Guid with no association, so the mapping does not check that it names an
		/// existing ShoppingList.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShoppingListId", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid ShoppingListId
		{
			get
			{
				return this._ShoppingListId;
			}
			set
			{
				if ((this._ShoppingListId != value))
				{
					this.SendPropertyChanging();
					this._ShoppingListId = value;
					this.SendPropertyChanged("ShoppingListId");
				}
			}
		}
		
		/// <summary>
		/// This is a plain Guid with no association, so the mapping does not check that it names an
		/// existing Product.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}

				private PropertyChangingEventHandler _PropertyChanging;

				private PropertyChangedEventHandler _PropertyChanged;

				/// <summary>
				/// Handlers are added and removed with the same lock-free CompareExchange loop as
				/// in Product.
				/// </summary>
				public event PropertyChangingEventHandler PropertyChanging
				{
					add
					{
						PropertyChangingEventHandler handler;
						PropertyChangingEventHandler oldHandler = _PropertyChanging;
						do
						{
							handler = oldHandler;
							PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)global::System.Delegate.Combine(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, newHandler, handler);
						} while ((oldHandler != handler));
					}
					remove
					{
						PropertyChangingEventHandler handler;
						PropertyChangingEventHandler oldHandler = _PropertyChanging;
						do
						{
							handler = oldHandler;
							PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)global::System.Delegate.Remove(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, newHandler, handler);
						} while ((oldHandler != handler));
					}
				}

				public event PropertyChangedEventHandler PropertyChanged
				{
					add
					{
						PropertyChangedEventHandler handler;
						PropertyChangedEventHandler oldHandler = _PropertyChanged;
						do
						{
							handler = oldHandler;
							PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)global::System.Delegate.Combine(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, newHandler, handler);
						} while ((oldHandler != handler));
					}
					remove
					{
						PropertyChangedEventHandler handler;
						PropertyChangedEventHandler oldHandler = _PropertyChanged;
						do
						{
							handler = oldHandler;
							PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)global::System.Delegate.Remove(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, newHandler, handler);
						} while ((oldHandler != handler));
					}
				}

				/// <summary>
				/// Does nothing when there are no subscribers; otherwise it raises the shared event
				/// arguments with the empty property name.
				/// </summary>
				protected virtual void SendPropertyChanging()
				{
					if ((this._PropertyChanging != null))
					{
						this._PropertyChanging(this, emptyChangingEventArgs);
					}
				}

				/// <summary>
				/// Allocates new arguments for each change, carrying the name of the property that
				/// changed.
				/// </summary>
				protected virtual void SendPropertyChanged(String propertyName)
				{
					if ((this._PropertyChanged != null))
					{
						this._PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
					}
				}
	}
	
	/// <summary>
	/// Both ShoppingList and Product reach the ShoppingListProduct join rows through an EntitySet.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute()]
	public class ShoppingList : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// The same shared empty-name changing arguments are reused by every setter of this entity.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _ShoppingListId;
		
		private string _ShoppingDate;
		
		private EntitySet<ShoppingListProduct> _ShoppingListProducts;

		/// <summary>
		/// Wires the child set so that adding or removing a ShoppingListProduct sets or clears that
		/// row's ShoppingList reference.
		/// </summary>
		public ShoppingList()
		{
			this._ShoppingListProducts = new EntitySet<ShoppingListProduct>(new Action<ShoppingListProduct>(this.attach_ShoppingListProducts), new Action<ShoppingListProduct>(this.detach_ShoppingListProducts));
		}
		
		/// <summary>
		/// The primary key is not generated by the database, so the caller must assign a Guid
		/// before inserting the list.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShoppingListId", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid ShoppingListId
		{
			get
			{
				return this._ShoppingListId;
			}
			set
			{
				if ((this._ShoppingListId != value))
				{
					this.SendPropertyChanging();
					this._ShoppingListId = value;
					this.SendPropertyChanged("ShoppingListId");
				}
			}
		}
		
		/// <summary>
		/// The date is kept as text of at most 10 characters and must be set before insert because
		/// the column is NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShoppingDate", DbType="NVarChar(10) NOT NULL", CanBeNull=false)]
		public string ShoppingDate
		{
			get
			{
				return this._ShoppingDate;
			}
			set
			{
				if ((this._ShoppingDate != value))
				{
					this.SendPropertyChanging();
					this._ShoppingDate = value;
					this.SendPropertyChanged("ShoppingDate");
				}
			}
		}
		
		/// <summary>
		/// Joins ShoppingListId to ShoppingListProduct.ShoppingListId. The NO ACTION rule blocks
		/// deleting a list while any of its ShoppingListProduct rows remain.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_ShoppingListProduct_ShoppingList", Storage="_ShoppingListProducts", ThisKey="ShoppingListId", OtherKey="ShoppingListId", DeleteRule="NO ACTION")]
		public EntitySet<ShoppingListProduct> ShoppingListProducts
		{
			get
			{
				return this._ShoppingListProducts;
			}
			set
			{
				// Assign copies the given rows into the existing set, so the callbacks that
				// maintain each child's ShoppingList reference still run.
				this._ShoppingListProducts.Assign(value);
			}
		}

				private PropertyChangingEventHandler _PropertyChanging;

				private PropertyChangedEventHandler _PropertyChanged;

				/// <summary>
				/// Handlers are added and removed with the same lock-free CompareExchange loop used
				/// by the other entities.
				/// </summary>
				public event PropertyChangingEventHandler PropertyChanging
				{
					add
					{
						PropertyChangingEventHandler handler;
						PropertyChangingEventHandler oldHandler = _PropertyChanging;
						do
						{
							handler = oldHandler;
							PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)global::System.Delegate.Combine(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, newHandler, handler);
						} while ((oldHandler != handler));
					}
					remove
					{
						PropertyChangingEventHandler handler;
						PropertyChangingEventHandler oldHandler = _PropertyChanging;
						do
						{
							handler = oldHandler;
							PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)global::System.Delegate.Remove(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanging, newHandler, handler);
						} while ((oldHandler != handler));
					}
				}

				public event PropertyChangedEventHandler PropertyChanged
				{
					add
					{
						PropertyChangedEventHandler handler;
						PropertyChangedEventHandler oldHandler = _PropertyChanged;
						do
						{
							handler = oldHandler;
							PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)global::System.Delegate.Combine(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, newHandler, handler);
						} while ((oldHandler != handler));
					}
					remove
					{
						PropertyChangedEventHandler handler;
						PropertyChangedEventHandler oldHandler = _PropertyChanged;
						do
						{
							handler = oldHandler;
							PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)global::System.Delegate.Remove(handler, value);
							oldHandler = global::System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, newHandler, handler);
						} while ((oldHandler != handler));
					}
				}

				/// <summary>
				/// Does nothing when there are no subscribers.
				/// </summary>
				protected virtual void SendPropertyChanging()
				{
					if ((this._PropertyChanging != null))
					{
						this._PropertyChanging(this, emptyChangingEventArgs);
					}
				}

				protected virtual void SendPropertyChanged(String propertyName)
				{
					if ((this._PropertyChanged != null))
					{
						this._PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
					}
				}
				
		/// <summary>
		/// The list raises Changing before pointing the added row's ShoppingList back at itself.
		/// </summary>
		private void attach_ShoppingListProducts(ShoppingListProduct entity)
		{
			this.SendPropertyChanging();
			entity.ShoppingList = this;
		}
		
		/// <summary>
		/// Clears the removed row's ShoppingList reference so the child no longer links to this
		/// list.
		/// </summary>
		private void detach_ShoppingListProducts(ShoppingListProduct entity)
		{
			this.SendPropertyChanging();
			entity.ShoppingList = null;
		}
	}
}
#pragma warning restore 1591
