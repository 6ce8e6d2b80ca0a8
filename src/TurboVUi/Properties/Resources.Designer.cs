namespace TurboVUi.Properties {
    /// <summary>
    ///   The program's images (user_empty, pc_admin, pc_standard, radio_group, radio_user_available,
    ///   radio_user_unavailable), embedded as &lt;AssemblyName&gt;.Properties.Resources.
    /// </summary>
    internal class Resources {
    }
}
