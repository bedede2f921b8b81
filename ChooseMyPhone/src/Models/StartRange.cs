/*
 * Builds the price choices for two pickers in steps of 1000. StartRange lists 5000 to 50000.
 * EndRange reads the chosen start from AppContext.StartRange, which must be set first, and lists
 * values above that start up to a limit set by the start's bracket.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ChooseMyPhone.Models
{
    public class EndRange 
    {
        ObservableCollection<string> _range;
        public ObservableCollection<string> EndingRange
        {
            get { return _range; }
            set { _range = value; }
        }

        public EndRange()
        { 
            EndingRange = new ObservableCollection<string>();
            // A null or empty start counts as 5000; a non-numeric one makes Convert.ToInt32 throw.
            int startRange = !string.IsNullOrEmpty(Common.AppContext.StartRange)? Convert.ToInt32(Common.AppContext.StartRange):5000;
            int end = 8000;
            // For example, a start of 20000 falls in the second bracket, so end is 35000 and the
            // list runs from 21000 to 35000. A start of 35000 matches the third bracket first,
            // giving 55000.
            if (startRange >= 5000 && startRange <= 15000)
            {
                end = startRange + 10000;
            }
            else if (startRange >= 16000 && startRange <= 25000)
            {
                end = startRange + 15000;

            }
            else if (startRange >= 26000 && startRange <= 35000)
            {
                end = startRange + 20000;
            }
            else if (startRange >= 35000 && startRange <= 50000)
            {
                end = startRange + 49000;
            }
            // A start outside every bracket, such as 15500, keeps end at 8000, which leaves the
            // list empty.
            startRange = startRange + 1000;
            Common.AppContext.EndRange = startRange.ToString();
            for (int i = startRange; i <= end; i = i + 1000)
            {
                EndingRange.Add(i.ToString());
            }
            

        }
    }

    public class StartRange 
    {
        List<string> _range;
        public List<string> StartingRange
        {
            get { return _range; }
            set { _range = value; }
        }

        public StartRange()
        {
            StartingRange = new List<string>();
            
            for (int i = 5000; i <= 50000; i=i+1000)
            {
                StartingRange.Add(i.ToString());
            }

        }
    }
}
