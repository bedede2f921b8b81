using Xamarin.Forms;
using Xamarin.Forms.Internals;

using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Helpers;
using Syncfusion.DataSource;

using ChooseMyPhone.Common;
using ChooseMyPhone.SfListView;


namespace ChooseMyPhone.Behaviors
{
    using SfListView = Syncfusion.ListView.XForms.SfListView;

    /// <summary>
    /// Defines the methods a behavior class should implement to extend the behaviors in controls. 
    /// </summary>
    public class ListViewItemReorderingBehavior : Behavior<SfListView>
    {
        /// <summary>
        /// Method that is raised when the behavior is attached to the object.
        /// </summary>
        /// <param name="bindable"></param>
        protected override void OnAttachedTo(SfListView bindable)
        {
            var viewModel = new ListViewToDoViewModel();
            bindable.BindingContext = viewModel;
            bindable.ItemsSource = viewModel.ToDoList;
            bindable.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "CategoryName"
            });

            // The handler is removed again in OnDetachingFrom, so attach and detach must stay
            // paired to avoid duplicate handling.
            bindable.ItemDragging += Bindable_ItemDragging;
            base.OnAttachedTo(bindable);
        }

        private void Bindable_ItemDragging(object sender, Syncfusion.ListView.XForms.ItemDraggingEventArgs e)
        {
            SfListView listView = sender as SfListView;
            var itemData = (ToDoItem)e.ItemData;
            var bottom = listView.GetVisualContainer().Bounds.Bottom;

            if (e.Action == DragAction.Drop)
            {
                // A drop more than 30 above the container or 40 below its bottom is cancelled.
                if (e.Bounds.Y < -30 || e.Bounds.Bottom > bottom + 40)
                {
                    e.Cancel = true;
                }
            }
            // The shared list is updated on every drop that is not cancelled above, as the view is.
            if (e.Action == DragAction.Drop && !e.Cancel)
            {
                // The item is found by Name, so duplicate names would move the first match.
                var oldIndex = AppContext.ListViewData.IndexOf(x => x.Name == itemData.Name);
                AppContext.ListViewData.RemoveAt(oldIndex);
                // NewIndex is reduced by one before inserting into the shared list, which has no
                // group header rows.
                AppContext.ListViewData.Insert((e.NewIndex - 1), itemData);
            }
        }

        protected override void OnDetachingFrom(SfListView bindable)
        {
            bindable.ItemDragging -= Bindable_ItemDragging;
            base.OnDetachingFrom(bindable);
        }
    }
}
