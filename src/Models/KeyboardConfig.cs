/*
 * Plain settings models: twelve keyboard test strings saved by the keyboard configuration service,
 * and a dark-mode flag read by the resource service and the test view.
 */
namespace Plugin.App.Models;

public class KeyboardConfig
{
  public string IikoInput { get; set; }
  public string IikoInputPassword { get; set; }
  public string IikoInputLimited { get; set; }
  public string IikoInputPincode { get; set; }
  public string IikoInputDate { get; set; }
  public string IikoInputPhoneNumber { get; set; }
  public string Input { get; set; }
  public string Password { get; set; }
  public string Limited { get; set; }
  public string Pincode { get; set; }
  public string Date { get; set; }
  public string PhoneNumber { get; set; }
}

public class TestSdkConfig
{
    /// <summary>
    /// TestSdkConfigurationService's default instance sets this to true.
    /// </summary>
    public bool DarkMode { get; set; }
}
