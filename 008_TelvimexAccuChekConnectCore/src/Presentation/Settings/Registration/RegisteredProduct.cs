namespace Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration
{
    /// <summary>
    /// Describes a registered product in a format compatible for Glooko v12 (and higher)
    /// </summary>
    /// <remarks>
    /// This format matches that of the Glooko v12 json output which means that
    /// the user interacts with their Glooko account using 
    /// - `products` in plural while the devices are singular 
    /// - no semantic value for the type of device.
    /// </remarks>
    public class RegisteredProduct
    {
        /// <summary>
        /// Gets the name of the meter: "Accu-Chek Guide" for example.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the hardware version: "3.9.0-prototype2" for example
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets the model of the product: "31540195161" for example
        /// </summary>
        /// <remarks>
        /// Model is the 11-character Material Number. 
        /// This should be safe to display to users of v12.
        /// </remarks>
        public string Model { get; set; }

        /// <summary>
        /// Gets the serial number of the product: "S 13309183 B" for example
        /// </summary>
        /// <remarks>
        /// serial_number is the 10-character product serial number. 
        /// This should be safe to display to users of v12.
        /// </remarks>
        public string Serial { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisteredProduct"/> class.
        /// </summary>
        /// <param name="name">Product name</param>
        /// <param name="version">Product version (hardware)</param>
        /// <param name="model"> Product model</param>
        /// <param name="serialNumber">Serial number</param>
        public RegisteredProduct(
            string name,
            string version,
            string model,
            string serialNumber)
        {
            // Values are stored exactly as passed; no null, length or format check runs. All four
            // properties have public setters, so any holder of the object can change them after
            // construction.
            Name = name;
            Version = version;
            Model = model;
            Serial = serialNumber;
        }
    }
}
