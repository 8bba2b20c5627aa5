// Namespaces that files of this part name in using-lines only; no type of theirs is used.
namespace Ascom.Unite.Presentation.Facades.WPF.Abstractions { }
namespace Ascom.Unite.Presentation.Facades.WPF.Interaction { }
namespace Ascom.Unite.Presentation.Facades.WPF.Common { }
namespace Ascom.Unite.Presentation.Interaction { }
namespace Ascom.Unite.Presentation.Models.Configuration { }
namespace Ascom.Unite.Services.DataContracts.Payloads.Responses { }
namespace Ascom.Unite.Services.DataContracts.Entities { }
namespace Ascom.Unite.Services.Commands.Common { }
namespace Ascom.Unite.Services.Commands.Responses { }
namespace Ascom.Unite.Services.Commands.Exceptions { }
