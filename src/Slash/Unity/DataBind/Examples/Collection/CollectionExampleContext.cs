/*
 * Holds a collection of item contexts seeded with three texts, and offers two methods that change
 * it: one appends an item labelled with the current count, and the other drops the last item.
 */
namespace Slash.Unity.DataBind.Examples.Collection
{
    using System.Linq;

    using Slash.Unity.DataBind.Core.Data;

    /// <summary>
    ///   Example for using a collection to automatically create UI elements from it.
    /// </summary>
    public class CollectionExampleContext : Context
    {
        #region Fields

        private readonly Collection<CollectionExampleItemContext> items = new Collection<CollectionExampleItemContext>();

        #endregion

        #region Constructors and Destructors

        public CollectionExampleContext()
        {
            this.items.Add(new CollectionExampleItemContext { Text = "This" });
            this.items.Add(new CollectionExampleItemContext { Text = "Is" });
            this.items.Add(new CollectionExampleItemContext { Text = "Data Bind" });
        }

        #endregion

        #region Public Properties

        public Collection<CollectionExampleItemContext> Items
        {
            get
            {
                return this.items;
            }
        }

        #endregion

        #region Public Methods and Operators

        public void AddItem()
        {
            // The label is the count before adding, so after the three seeded items the next reads
            // "3". Labels can repeat: removing "3" and adding again yields another "3".
            this.items.Add(new CollectionExampleItemContext { Text = this.items.Count.ToString() });
        }

        public void RemoveItem()
        {
            // Last() throws on an empty sequence, so this guard makes RemoveItem a no-op when
            // nothing is left.
            if (this.items.Count > 0)
            {
                this.items.Remove(this.items.Last());
            }
        }

        #endregion
    }
}
