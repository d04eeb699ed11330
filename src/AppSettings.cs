namespace PhotoSlideshow
{
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using System.IO.IsolatedStorage;
  using Microsoft.Practices.Prism.ViewModel;
  using PhotoSlideshow.Models;
  using System.Collections.ObjectModel;
  /// <summary>
  /// Application settings
  /// </summary>
  public class AppSettings : NotificationObject
  {
    /// <summary>
    /// Settings for color setting
    /// </summary>
    private const string ColorSettingKeyName = "ColorSetting";

    /// <summary>
    /// Settings for running under the lock screen
    /// </summary>
    private const string ToggleSleepSettingKeyName = "ToggleSleepSetting";

    /// <summary>
    /// Settings for keep screen lighted
    /// </summary>
    private const string ToggleScreenSettingKeyName = "ToggleScreenSetting";

    /// <summary>
    /// Dimmer setting key name
    /// </summary>
    private const string DimmerKeyName = "DimmerSetting";

    /// <summary>
    /// Store language setting key name
    /// </summary>
    private const string CultureSettingKeyName = "CultureLangSetting";

    /// <summary>
    /// Slide transition setting key name
    /// </summary>
    private const string SlideTransSettingKeyName = "SlideTransSetting";

    /// <summary>
    /// 3D transition setting key name
    /// </summary>
    private const string D3TransSettingKeyName = "D3TransSetting";

    /// <summary>
    /// Cube transition setting key name
    /// </summary>
    private const string CubeTransSettingKeyName = "CubeTransSetting";

    /// <summary>
    /// Fade transition setting key name
    /// </summary>
    private const string FadeTransSettingKeyName = "FadeTransSetting";

    /// <summary>
    /// Rotate transition setting key name
    /// </summary>
    private const string RotateTransSettingKeyName = "RotateTransSetting";

    /// <summary>
    /// Selected pictures setting key name
    /// </summary>
    private const string SelectedPicturesSettingKeyName = "SelectedPicturesSetting";

    /// <summary>
    /// All pictures setting key name
    /// </summary>
    private const string AllPicturesSettingKeyName = "AllPicturesSetting";

    /// <summary>
    /// Play time setting key name
    /// </summary>
    private const string PlayKeyName = "PlaySetting";

    /// <summary>
    /// Default state of keep screen lighted
    /// </summary>
    private const bool ToggleScreenSettingDefault = true;

    /// <summary>
    /// Default state of disable sleep
    /// </summary>
    private const bool ToggleSleepSettingDefault = true;

    /// <summary>
    /// The isolated storage component
    /// </summary>
    private IsolatedStorageSettings isolatedStore;

    /// <summary>
    /// Default color of setting
    /// </summary>
    private string ColorSettingDefault = "Red";

    /// <summary>
    /// Default dimmer of setting
    /// </summary>
    private const double DimmerSettingDefault = 1.0;

    /// <summary>
    /// Default language of setting
    /// </summary>
    private Culture CultureLangSettingDefault = new Culture("Default", "Default");

    /// <summary>
    /// Default of slide transition setting
    /// </summary>
    private const bool SlideTransSettingDefault = false;

    /// <summary>
    /// Default of 3D transition setting
    /// </summary>
    private const bool D3TransSettingDefault = true;

    /// <summary>
    /// Default of cube transition setting
    /// </summary>
    private const bool CubeTransSettingDefault = false;

    /// <summary>
    /// Default of fade transition setting
    /// </summary>
    private const bool FadeTransSettingDefault = false;

    /// <summary>
    /// Default of rotate transition setting
    /// </summary>
    private const bool RotateTransSettingDefault = false;

    /// <summary>
    /// Default of selected pictures setting
    /// </summary>
    private ObservableCollection<string> SelectedPicturesSettingDefault = new ObservableCollection<string>();

    /// <summary>
    /// Default of all pictures setting
    /// </summary>
    private const bool AllPicturesSettingDefault = true;

    /// <summary>
    /// Default of play time setting
    /// </summary>
    private const string PlaySettingDefault = "5";

    /// <summary>
    /// Initializes a new instance of the <see cref="AppSettings"/> class
    /// </summary>
    public AppSettings()
    {
      try
      {
        // Get the settings for this application.
        this.isolatedStore = IsolatedStorageSettings.ApplicationSettings;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Update a setting value for our application. If the setting does not
    /// exist, then add the setting.
    /// </summary>
    /// <param name="Key">Key of setting</param>
    /// <param name="value">Value of setting</param>
    /// <returns>
    /// True if value was updated and false if not
    /// </returns>
    public bool AddOrUpdateValue(string Key, object value)
    {
      bool valueChanged = false;

      // If the keyexists
      try
      {
        // If the value has changed
        if (this.isolatedStore[Key] != value)
        {
          // Store the new value
          this.isolatedStore[Key] = value;
          valueChanged = true;
        }
      }

      // Otherwise create the key.
      catch (KeyNotFoundException)
      {
        this.isolatedStore.Add(Key, value);
        valueChanged = true;
      }
      catch (ArgumentException)
      {
        this.isolatedStore.Add(Key, value);
        valueChanged = true;
      }
      catch (Exception)
      {
      }

      return valueChanged;
    }

    /// <summary>
    /// Get the current value of the setting, or if it is not found, set the 
    /// setting to the default setting.
    /// </summary>
    /// <typeparam name="valueType">Type of return value</typeparam>
    /// <param name="Key">Key of setting</param>
    /// <param name="defaultValue">Default value of setting</param>
    /// <returns>
    /// Value of setting
    /// </returns>
    public valueType GetValueOrDefault<valueType>(string Key, valueType defaultValue)
    {

      try
      {
        return (valueType)this.isolatedStore[Key];
      }

      // If there is an exception return defult value back
      catch (KeyNotFoundException)
      {
        return defaultValue;
      }
      catch (ArgumentException)
      {
        return defaultValue;
      }
    }

    /// <summary>
    /// It will save all changes of application settings
    /// </summary>
    public void Save()
    {
      this.isolatedStore.Save();
    }

    /// <summary>
    /// Gets or sets a value indicating whether the application keeps
    /// running under the lock screen
    /// </summary>
    public bool ToggleSleepSetting
    {
      get
      {
        return this.GetValueOrDefault(ToggleSleepSettingKeyName, ToggleSleepSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(ToggleSleepSettingKeyName, value);
        this.Save();
        this.RaisePropertyChanged(ToggleSleepSettingKeyName);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the screen is kept lighted
    /// </summary>
    public bool ToggleScreenSetting
    {
      get
      {
        return this.GetValueOrDefault(ToggleScreenSettingKeyName, ToggleScreenSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(ToggleScreenSettingKeyName, value);
        this.Save();
        this.RaisePropertyChanged(ToggleScreenSettingKeyName);
      }
    }

    /// <summary>
    /// Gets or sets color uses in our application
    /// </summary>
    public string ColorSetting
    {
      get
      {
        return this.GetValueOrDefault(ColorSettingKeyName, this.ColorSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(ColorSettingKeyName, value);
        this.Save();
      }
    }

    /// <summary>
    ///  Gets or sets dimmer of setting
    /// </summary>
    public double DimmerSetting
    {
      get
      {
        return this.GetValueOrDefault(DimmerKeyName, DimmerSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(DimmerKeyName, value);
        this.Save();
        this.RaisePropertyChanged(() => this.DimmerSetting);
      }
    }

    /// <summary>
    /// Gets or sets selected pictures
    /// </summary>
    public ObservableCollection<string> SelectedPicturesSetting
    {
      get
      {
        return this.GetValueOrDefault(SelectedPicturesSettingKeyName, SelectedPicturesSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(SelectedPicturesSettingKeyName, value);
        this.Save();
        this.RaisePropertyChanged(() => this.SelectedPicturesSetting);
      }
    }
    /// <summary>
    /// Gets or sets the language of the application
    /// </summary>
    public Culture CultureLangSetting
    {
      get
      {
        return this.GetValueOrDefault(CultureSettingKeyName, CultureLangSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(CultureSettingKeyName, value);
        this.Save();
        this.RaisePropertyChanged(() => this.CultureLangSetting);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether all pictures show or the
    /// selected pictures show
    /// </summary>
    public bool AllPicturesSetting
    {
      get
      {
        return this.GetValueOrDefault(AllPicturesSettingKeyName, AllPicturesSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(AllPicturesSettingKeyName, value);
        this.Save();
        this.RaisePropertyChanged(AllPicturesSettingKeyName);
      }
    }


    /// <summary>
    /// Gets or sets a value indicating whether slide transition is enabled
    /// </summary>
    public bool SlideTransSetting
    {
      get
      {
        return this.GetValueOrDefault(SlideTransSettingKeyName, SlideTransSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(SlideTransSettingKeyName, value);
        this.Save();
        this.RaisePropertyChanged(() => this.SlideTransSetting);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether 3d transition is enabled
    /// </summary>
    public bool D3TransSetting
    {
      get
      {
        return this.GetValueOrDefault(D3TransSettingKeyName, D3TransSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(D3TransSettingKeyName, value);
        this.Save();
        this.RaisePropertyChanged(() => this.D3TransSetting);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether cube transition is enabled
    /// </summary>
    public bool CubeTransSetting
    {
      get
      {
        return this.GetValueOrDefault(CubeTransSettingKeyName, CubeTransSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(CubeTransSettingKeyName, value);
        this.Save();
        this.RaisePropertyChanged(() => this.CubeTransSetting);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether fade transition is enabled
    /// </summary>
    public bool FadeTransSetting
    {
      get
      {
        return this.GetValueOrDefault(FadeTransSettingKeyName, FadeTransSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(FadeTransSettingKeyName, value);
        this.Save();
        this.RaisePropertyChanged(() => this.FadeTransSetting);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether rotate transition is enabled
    /// </summary>
    public bool RotateTransSetting
    {
      get
      {
        return this.GetValueOrDefault(RotateTransSettingKeyName, RotateTransSettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(RotateTransSettingKeyName, value);
        this.Save();
        this.RaisePropertyChanged(() => this.RotateTransSetting);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating how long the image will be played
    /// </summary>
    public string PlaySetting
    {
      get
      {
        return this.GetValueOrDefault(PlayKeyName, PlaySettingDefault);
      }

      set
      {
        this.AddOrUpdateValue(PlayKeyName, value);
        this.Save();
        this.RaisePropertyChanged(() => this.PlaySetting);
      }
    }
  }
}
