namespace Zalronia.Core
{
    /// <summary>
    /// The numbers start at 1, so a default of 0 matches no member.
    /// </summary>
    public enum SystemType
    {
        /// <summary>
        /// Master System.
        /// </summary>
        Master = 1,

        /// <summary>
        /// Slave System.
        /// </summary>
        Slave = 2,

        /// <summary>
        /// Test System.
        /// </summary>
        Test = 3
    }
}
