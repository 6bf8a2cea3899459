using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    /// <summary>
    /// How asking the user to turn Bluetooth on ended. Success is another name for Enabled.
    /// </summary>
    public enum EnableBluetoothResult
    {
        Cancelled,
        Enabled,
        Success = Enabled
    }

    /// <summary>
    /// Asks the user to turn Bluetooth on, and again with the try-again text if it stays off.
    /// </summary>
    public interface IEnableBluetoothWorkflow
    {
        Task<EnableBluetoothResult> ExecuteAsync(string confirmationTitle, string confirmationMessage, string tryAgainMessage);
        void GetPermissions(string[] permissionGroup, int permissionId);
    }

    /// <summary>
    /// Makes sure Bluetooth is on so that reminders can reach the meter.
    /// </summary>
    public interface IEnableBluetoothForReminders
    {
        Task ExecuteAsync();
    }
}
