/*
 * A compiled-XAML ListView that recycles cells by default and holds commands for deleting or
 * showing an item or a group.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Field
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManagementListView : ListView
    {
        /// <summary>
        /// Chains to RecycleElement, which reuses cell views while scrolling.
        /// </summary>
        public ManagementListView() : this(ListViewCachingStrategy.RecycleElement) { }

        public ManagementListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Plain properties rather than bindable ones, so XAML bindings cannot target them.
        /// </summary>
        public Command DeleteItemCommand { get; set; }

        public Command ShowItemCommand { get; set; }

        public Command ShowGroupCommand { get; set; }
    }
}
