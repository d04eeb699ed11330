/*
 * Supplies the on-screen clock's text. It holds the current short date and short time as strings,
 * sets them once in the constructor and refreshes them from a DispatcherTimer every second.
 * Each setter raises PropertyChanged, so bound text updates on every refresh.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.Prism.ViewModel;

namespace PhotoSlideshow.ViewModel
{
    public class ClockVM : NotificationObject
    {
       private DispatcherTimer dispatcherTimer;

        #region MyTime property

        private String myTime;

       public String MyTime
        {
            get
            {
                return myTime;
            }
            set
            {
                myTime = value;
                // The lambda form lets Prism read the property name from the expression, so a
                // rename keeps the notification matched to the property.
                RaisePropertyChanged(() => MyTime);
            }
        }
        
        #endregion

        #region MyDate property

        private String myDate;
       public String MyDate
       {
           get
           {
               return myDate;
           }
           set
           {
               myDate = value;
               RaisePropertyChanged(() => MyDate);
           }
       }
        
        #endregion

        public ClockVM()
        {
            dispatcherTimer = new DispatcherTimer();
            // A tick each second shows a new minute within a second of its start.
            dispatcherTimer.Interval = TimeSpan.FromSeconds(1);
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Start();
            // Both values are set right away, so the clock shows text before the first tick
            // arrives.
            MyDate = DateTime.Now.ToShortDateString();
            MyTime = DateTime.Now.ToShortTimeString();
        }

        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            MyDate = DateTime.Now.ToShortDateString();
            MyTime = DateTime.Now.ToShortTimeString(); 
        }

    }
}
