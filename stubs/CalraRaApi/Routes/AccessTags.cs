// Stand-in for the app's backend: car park access for the user's toll tags (add, deactivate, reactivate, list).
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;

namespace CalraRaApi.Routes
{
    /// <summary>
    /// Access is added for one of the user's own toll tags (Store.TollTagOf) and starts active;
    /// it can then be deactivated and reactivated.
    /// </summary>
    public static class AccessTags
    {
        public static void Map(RouteGroupBuilder api, Store store)
        {
            api.MapPost("User/AccessTag/Add", (AccessTagRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var tag = store.TollTagOf(u, r.serialNumber);
                if (tag == null)
                    return Api.Fail("Tag " + r.serialNumber + " is not on your account.");
                if (AccessOf(store, u, tag.serialNumber) != null)
                    return Api.Fail("Car park access has already been added for tag " + tag.serialNumber + ".");
                store.AccessTags.Add(new AccessTagRecord { User = u, SerialNumber = tag.serialNumber, Active = true });
                return Api.Ok("Car park access has been added for tag " + tag.serialNumber + ".");
            }));

            api.MapPut("User/AccessTag/Deactivate", (AccessTagRequest r) => Api.ForUser(store, r.userReference, u => Switch(store, u, r.serialNumber, false)));

            api.MapPut("User/AccessTag/Activate", (AccessTagRequest r) => Api.ForUser(store, r.userReference, u => Switch(store, u, r.serialNumber, true)));

            api.MapGet("User/AccessTag/List/{userToken}", (string userToken) => Api.ForUser(store, userToken, u => new
            {
                status = Api.Ok("Car park access tags"),
                list = store.AccessTags.Where(a => a.User == u).Select(a => (t: store.TollTagOf(u, a.SerialNumber), a.Active)).Select(x => new
                {
                    tag = new { tollTagNumber = x.t.serialNumber, tagDetails = new { x.t.serialNumber, x.t.vrn, x.t.vehicleClassID, x.t.thirdPartyReference } },
                    active = x.Active
                }).ToList()
            }));
        }

        static AccessTagRecord AccessOf(Store store, User u, string serialNumber) =>
            store.AccessTags.FirstOrDefault(a => a.User == u && a.SerialNumber == (serialNumber ?? "").Trim());

        static object Switch(Store store, User u, string serialNumber, bool active)
        {
            var access = AccessOf(store, u, serialNumber);
            if (access == null)
                return Api.Fail("Car park access has not been added for tag " + serialNumber + ".");
            if (access.Active == active)
                return Api.Fail("Car park access for tag " + serialNumber + " is already " + (active ? "active." : "deactivated."));
            access.Active = active;
            return Api.Ok("Car park access for tag " + serialNumber + " has been " + (active ? "reactivated." : "deactivated."));
        }
    }
}

namespace CalraRaApi
{
    public record AccessTagRequest(string userReference, string serialNumber);
}
