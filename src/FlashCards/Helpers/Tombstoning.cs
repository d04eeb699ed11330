/*
 * Keeps values in the phone's per-application transient state so a page can restore them after the
 * app is reactivated. Load is one-shot, because it removes the key it reads.
 */
namespace FlashCards.Helpers {
    #region Using Directives

    using Microsoft.Phone.Shell;

    #endregion

    public static class Tombstoning {
        public static void Save(string key, object value) {
            if (PhoneApplicationService.Current.State.ContainsKey(key)) {
                PhoneApplicationService.Current.State.Remove(key);
            }

            PhoneApplicationService.Current.State.Add(key, value);
        }

        public static T Load<T>(string key) {
            object value;
            if (!PhoneApplicationService.Current.State.TryGetValue(key, out value)) {
                value = default(T);
            }
            else {
                PhoneApplicationService.Current.State.Remove(key);
            }

            // A missing key gives default(T). A stored value of another type throws
            // InvalidCastException.
            return (T)value;
        }
    }
}
