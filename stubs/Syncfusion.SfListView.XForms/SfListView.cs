// Stand-in for Syncfusion's SfListView for Xamarin.Forms, which no registry here serves.
// It shows a row for each item of ItemsSource, made from ItemTemplate, grouped by the DataSource's
// GroupDescriptors with a header row in front of each group, and moves a row when it is dragged.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Syncfusion.DataSource;
using Xamarin.Forms;

namespace Syncfusion.DataSource
{
    public class GroupDescriptor
    {
        public string PropertyName { get; set; }
    }

    public class DataSource
    {
        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();
    }
}

namespace Syncfusion.ListView.XForms
{
    [Flags]
    public enum DragStartMode
    {
        None = 0,
        OnHold = 1,
        OnDragIndicator = 2
    }

    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple
    }

    public enum DragAction
    {
        Start,
        Dragging,
        Drop
    }

    public class ItemDraggingEventArgs : EventArgs
    {
        public DragAction Action { get; set; }
        public object ItemData { get; set; }
        public int OldIndex { get; set; }
        public int NewIndex { get; set; }
        public Rectangle Bounds { get; set; }
        public bool Cancel { get; set; }
    }

    public class DragIndicatorView : ContentView
    {
        public SfListView ListView { get; set; }
    }

    public class SfListView : ContentView
    {
        private readonly StackLayout container = new StackLayout { Spacing = 0 };
        private readonly ObservableCollection<object> items = new ObservableCollection<object>();
        private IEnumerable itemsSource;
        private DataTemplate itemTemplate;
        private double itemSize = 40;

        public SfListView()
        {
            Content = container;
            DataSource.GroupDescriptors.CollectionChanged += (sender, e) => Refresh();
        }

        public event EventHandler<ItemDraggingEventArgs> ItemDragging;

        public DataSource.DataSource DataSource { get; } = new DataSource.DataSource();

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                // The items are copied once, so later changes to an observable ItemsSource don't
                // show here; Syncfusion's SfListView follows collection changes.
                itemsSource = value;
                items.Clear();
                foreach (var item in value ?? new object[0])
                {
                    items.Add(item);
                }
                Refresh();
            }
        }

        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set { itemTemplate = value; Refresh(); }
        }

        public double ItemSize
        {
            get { return itemSize; }
            set { itemSize = value; Refresh(); }
        }

        public double GroupHeaderSize { get; set; } = 40;
        /// <summary>
        /// This property and the three below are only stored and change nothing here; in Syncfusion
        /// they control group collapsing, how a drag starts, sticky headers and selection.
        /// </summary>
        public bool AllowGroupExpandCollapse { get; set; }
        public DragStartMode DragStartMode { get; set; }
        public bool IsStickyGroupHeader { get; set; }
        public SelectionMode SelectionMode { get; set; }

        internal View VisualContainer => container;

        /// <summary>
        /// The rows as shown: a group's header row (its key) followed by the group's items.
        /// </summary>
        public object[] DisplayItems
        {
            get
            {
                // Only the first group descriptor is used, which gives one level of grouping;
                // Syncfusion's SfListView groups by each descriptor in turn.
                var property = DataSource.GroupDescriptors.FirstOrDefault()?.PropertyName;
                if (property == null)
                {
                    return items.ToArray();
                }
                return items.GroupBy(item => item.GetType().GetProperty(property)?.GetValue(item))
                    .SelectMany(group => new[] { (object)new GroupHeader(group.Key) }.Concat(group)).ToArray();
            }
        }

        /// <summary>
        /// Drags the row of the item to the display index, as a hold and move on the device does.
        /// </summary>
        public void Drag(object item, int newIndex)
        {
            var display = DisplayItems;
            var oldIndex = Array.IndexOf(display, item);
            // Only Start and Drop are raised here, without the Dragging events that Syncfusion
            // raises while a row moves.
            ItemDragging?.Invoke(this, new ItemDraggingEventArgs { Action = DragAction.Start, ItemData = item, OldIndex = oldIndex, NewIndex = oldIndex, Bounds = RowBounds(display, oldIndex) });
            var drop = new ItemDraggingEventArgs { Action = DragAction.Drop, ItemData = item, OldIndex = oldIndex, NewIndex = newIndex, Bounds = RowBounds(display, newIndex) };
            ItemDragging?.Invoke(this, drop);
            if (!drop.Cancel && oldIndex != newIndex)
            {
                var order = display.ToList();
                order.Remove(item);
                order.Insert(Math.Min(newIndex, order.Count), item);
                items.Clear();
                foreach (var row in order.Where(row => !(row is GroupHeader)))
                {
                    items.Add(row);
                }
                Refresh();
            }
        }

        private Rectangle RowBounds(object[] display, int index)
        {
            var top = display.Take(index).Sum(row => row is GroupHeader ? GroupHeaderSize : ItemSize);
            return new Rectangle(0, top, Width, index < display.Length && display[index] is GroupHeader ? GroupHeaderSize : ItemSize);
        }

        private void Refresh()
        {
            container.Children.Clear();
            if (ItemTemplate == null)
            {
                return;
            }
            var display = DisplayItems;
            foreach (var row in display)
            {
                if (row is GroupHeader header)
                {
                    container.Children.Add(new Label { Text = header.Key?.ToString(), HeightRequest = GroupHeaderSize, IsVisible = GroupHeaderSize > 0 });
                    continue;
                }
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = row;
                view.HeightRequest = ItemSize;
                container.Children.Add(view);
            }
            container.Layout(new Rectangle(0, 0, Width, RowBounds(display, display.Length).Y));
        }

        private class GroupHeader
        {
            public GroupHeader(object key)
            {
                Key = key;
            }

            public object Key { get; }
        }
    }
}

namespace Syncfusion.ListView.XForms.Helpers
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }

    public static class ListViewExtensions
    {
        public static View GetVisualContainer(this SfListView listView)
        {
            return listView.VisualContainer;
        }
    }
}
