// Namespaces that the program's files import without using any type from them.
namespace ObroTia.Properties { }
namespace ObroTia.View { }
namespace ObroTia.Converters { }
namespace ObroTia.Pages.Frames { }
namespace ObroTia.Pages.CentralComposite { }
namespace ObroTia.Resources.USB { }
