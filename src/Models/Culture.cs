namespace PhotoSlideshow.Models
{
  using System.ComponentModel;
  using System.Windows.Controls;

  /// <summary>
  /// Culture
  /// </summary>
  ///  <example>
  /// <code>
  ///  Culture  culture  = new Culture ("Deaful", "Deaful");
  /// </code>
  /// </example>
  /// <code>
  ///  Culture  culture  = new Culture ("Deaful", "Deaful");
  /// </code>
  public class Culture : INotifyPropertyChanged
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Culture"/> class
    /// </summary>
    public Culture()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Culture"/> class
    /// </summary>
    /// <param name="langculture">Culture descriptor in format "en-US"</param>
    /// <param name="langname">Language  name descriptor in format "English"
    /// </param>
    public Culture(string langculture, string langname)
    {
      this.langCulture = langculture;
      this.langName = langname;
    }

    /// <summary>
    /// Gets or sets the name of the culture
    /// </summary>
    public string LangName
    {
      get
      {
        return this.langName;
      }

      set
      {
        this.langName = value;
        this.NotifyPropertyChanged("LangName");
      }
    }

    /// <summary>
    /// Gets or sets the language culture descriptor string
    /// </summary>
    public string LangCulture
    {
      get
      {
        return this.langCulture;
      }

      set
      {
        this.langCulture = value;
        this.NotifyPropertyChanged("LangCulture");
      }
    }

    /// <summary>
    /// Raises the <see cref="E:PropertyChanged"/> event.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    private void NotifyPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #region INotifyPropertyChanged Members

    /// <summary>
    /// Called when [property changed].
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Name of the language
    /// </summary>
    private string langName;

    /// <summary>
    /// Culture descriptor in format "en-US"
    /// </summary>
    private string langCulture;

    #endregion
  }
}
