namespace PELVELIN.DAL
{
    /// <summary>
    /// Represents a container that can be used to 
    /// handle data for unique items
    /// </summary>
    public class UniqueItemContainer
    {
        /// <summary>
        /// Gets or sets the value
        /// </summary>
        /// <value>The value.</value>
        public string Value { get; set; }
    }
}
