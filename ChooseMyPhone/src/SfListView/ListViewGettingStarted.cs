using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Linq;
using Xamarin.Forms;
using ChooseMyPhone.Common;
using ChooseMyPhone.AppResources;
using AppContext = ChooseMyPhone.Common.AppContext;



namespace ChooseMyPhone.SfListView
{
    /// <summary>
    /// Class that holds data and properties of the items of ListView.
    /// </summary>
    public class ToDoItem : INotifyPropertyChanged
    {
        private string name;
        private string categoryName;
        private bool isDone;

        /// <summary>
        /// Initializes a new instance of the ToDoItem class.
        /// </summary>
        public ToDoItem()
        { 

        }

        /// <summary>
        /// Name of the item.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // Raises PropertyChanged on every set, even when the value is unchanged.
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Name of the category that is associated with the item.
        /// </summary>
        public string CategoryName
        {
            get
            {
                return this.categoryName;
            }

            set
            {
                this.categoryName = value;
                this.OnPropertyChanged("CategoryName");
            }
        }

        /// <summary>
        /// Mark if the particular item is done 
        /// </summary>
        public bool IsDone
        {
            get
            {
                return this.isDone;
            }

            set
            {
                // Raises PropertyChanged only on a real change, so setting the same value twice
                // notifies once.
                if (this.isDone != value)
                {
                    this.isDone = value;
                    this.OnPropertyChanged("IsDone");
                }
            }
        }

        /// <summary>
        /// The event that is raised when propert value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// To invoke the PropertyChanged event.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        public void OnPropertyChanged(string name)
        {
            // The event is null when there are no subscribers, so it is checked before being
            // raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// Repository class that provides the list of feature items shown in SfListView.
    /// </summary>
    public class ToDoListRepository
    {
        #region Fields

        private string[] toDoCategoryLists = new string[] { "Next Week" };

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ToDoListRepository class.
        /// </summary>
        public ToDoListRepository()
        {

        }

        #endregion

        #region Properties
        internal IList<ToDoItem> GetToDoList()
        {
            // The locale is set here, before any resource string below is read, so the names come
            // from the culture chosen. Which branch runs depends only on whether Language equals
            // the Eng resource text; a null Language takes the else branch.
            if (Common.AppContext.Language != null && Common.AppContext.Language.Equals(AppResources.AppResources.Eng))
            {
                Common.AppContext.Language = AppResources.AppResources.Eng;
                CommonHelper.SetLocale("hi-IN");
            }
            else
            {
                CommonHelper.SetLocale("en-US");
            }
            var toDoList = new List<ToDoItem>();

            // The order of these adds fixes the order of the items in the list.
            List<string> names = new List<string>();
            names.Add(AppResources.AppResources.ShootPics);
            names.Add(AppResources.AppResources.LargeScreen);
            names.Add(AppResources.AppResources.TakeSelfie);
            names.Add(AppResources.AppResources.Charge);
            names.Add(AppResources.AppResources.FastProcessor);
            names.Add(AppResources.AppResources.InstallApps);
            names.Add(AppResources.AppResources.Game);
            names.Add(AppResources.AppResources.InbuildStorage);

            for (int i = 0; i < names.Count(); i++)
            {
                // Only Name is set, so CategoryName stays null and IsDone starts false.
                ToDoItem item = new ToDoItem() { Name = names[i] };
                toDoList.Add(item);
            }

            return toDoList;
        }
        #endregion

        #region Methods
        /// <summary>
        /// To get the category name for the specified serial number.
        /// </summary>
        /// <param name="pos">Serial number of position</param>
        /// <returns>Returns the category name</returns>
        private string GetCategoryList(int pos)
        {
            if (pos < 4)
            {
                return toDoCategoryLists[0];
            }
            else
            {
                return toDoCategoryLists[0];
            }
        } 
        #endregion
    } 

    /// <summary>
    /// View model behind the feature list. It builds its items once, in the constructor, and
    /// toggles items inside the shared AppContext.ListViewData.
    /// </summary>
    public class ListViewToDoViewModel : INotifyPropertyChanged
    {
        #region Fields

        private IList<ToDoItem> toDoList;

        private Command<object> markDoneCommand;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ListViewToDoViewModel class.
        /// </summary>
        public ListViewToDoViewModel()
        {
            // To Generate the Syncfusion.ListView Items source
            this.GenerateSource();
            // Command for marking the item as done.
            this.MarkDoneCommand = new Command<object>(this.MarkItemAsDone);

        }

        #endregion

        #region Properties

        /// <summary>
        /// Command that toggles the done state of an item.
        /// </summary>
        public Command<object> MarkDoneCommand
        {
            get { return markDoneCommand; }
            set
            {
                if (markDoneCommand != value)
                {
                    markDoneCommand = value;
                    OnPropertyChanged("MarkDoneCommand");
                }
            }
        }

        /// <summary>
        /// To Handle the ItemSource for the ListView
        /// </summary>
        public IList<ToDoItem> ToDoList
        {
            get
            {
                return this.toDoList;
            }

            set
            {
                // Replacing the list raises no PropertyChanged, so bindings do not see the new
                // list.
                this.toDoList = value;
            }
        }



        #endregion

        #region Methods

        /// <summary>
        /// Used to generate the Items in Collection of object for Listview
        /// </summary>
        public void GenerateSource()
        {
            var toDoListRepository = new ToDoListRepository();
            // Every call builds new items, so any IsDone marks on the old list are dropped.
            this.toDoList = toDoListRepository.GetToDoList();
        }



        /// <summary>
        /// Toggles the IsDone value of the item and puts it back at its place in the shared list.
        /// </summary>
        /// <param name="obj">Specifies the which item is marked as done</param>
        private void MarkItemAsDone(object obj)
        {
            var item = obj as ToDoItem;
            if (item.IsDone)
            {

                var index = AppContext.ListViewData.IndexOf(AppContext.ListViewData.Where(x => x.Name == item.Name).FirstOrDefault());
                // Removing and inserting at the same index replaces the entry while keeping the
                // list order. For example, a match at index 2 stays at index 2.
                AppContext.ListViewData.RemoveAt(index);
                item.IsDone = false;
                AppContext.ListViewData.Insert(index, item);
            }
            else if (!item.IsDone)
            {
                var index = AppContext.ListViewData.IndexOf(AppContext.ListViewData.Where(x => x.Name == item.Name).FirstOrDefault());
                AppContext.ListViewData.RemoveAt(index);
                item.IsDone = true;
                AppContext.ListViewData.Insert(index, item);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
            }


        }

        #endregion
        
    }
}
