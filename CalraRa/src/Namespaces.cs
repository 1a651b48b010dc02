// Namespaces that files import without using a type from them.
namespace CalraRa.Services { }
namespace CalraRa.Constant { }
namespace CalraRa.Utility { }
namespace CalraRa.Rest { }
namespace CalraRa.Repository { }
namespace CalraRa.Shared.Managers { }
namespace CalraRa.Shared.Alerts { }
namespace CalraRa.Shared.Services.HelperServices { }
namespace CalraRa.Shared.Models.Auth { }
namespace CalraRa.Models.Parking.Response { }
