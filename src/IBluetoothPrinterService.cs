/*
 * Lists Android Bluetooth devices and sends raw bytes or text to one for printing.
 */
using Android.Bluetooth;

namespace RalteBex
{
    public interface IBluetoothPrinterService
    {
        Task<List<BluetoothDevice>> GetAvailableDevices();
        Task PrintAsync(BluetoothDevice device, byte[] data);

        Task PrintAsync(BluetoothDevice device, string text);

    }
}
