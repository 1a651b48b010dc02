// Stand-in for the app's backend: starts the server that answers the routes RestService calls under /PRTAPI/.
using System;
using System.Globalization;
using System.IO;
using CalraRaApi;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

ApiHost.Build(args).Run();

namespace CalraRaApi
{
    /// <summary>
    /// Builds the server. Tests start it in-process with Start and read what it holds through State
    /// (or app.Services.GetRequiredService&lt;Store&gt;()).
    /// </summary>
    public static class ApiHost
    {
        /// <summary>The state of the server built last.</summary>
        public static Store State { get; private set; }

        /// <summary>Builds, maps and starts the server on url (e.g. http://127.0.0.1:5080); the caller stops it.</summary>
        public static WebApplication Start(string url)
        {
            var app = Build(new[] { "--urls", url });
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>The data file is the --data argument, else data.json beside this assembly.</summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            // The JSON names are the client models' own names, as declared.
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var store = new Store(Data.Load(builder.Configuration["data"]
                ?? Path.Combine(Path.GetDirectoryName(typeof(ApiHost).Assembly.Location), "data.json")));
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            State = store;

            // Every route needs a live management token in x-credentials-auth with the app's
            // x-access-ID, except those marked AllowAnonymous().
            var api = app.MapGroup("/PRTAPI");
            api.AddEndpointFilter(async (context, next) =>
            {
                var http = context.HttpContext;
                if (http.GetEndpoint()?.Metadata.GetMetadata<IAllowAnonymous>() == null
                    && !store.IsManagementToken(http.Request.Headers["x-credentials-auth"], http.Request.Headers["x-access-ID"]))
                    return Results.Unauthorized();
                return await next(context);
            });

            // Each area maps its own routes (Routes/<Area>.cs).
            Routes.Account.Map(api, store);
            Routes.PaymentPage.Map(api, store);
            Routes.Reservations.Map(api, store);
            Routes.AccessTags.Map(api, store);
            Routes.Parking.Map(api, store);
            Routes.Payments.Map(api, store);
            Routes.Tolling.Map(api, store);
            Routes.Hub.Map(api, store);

            return app;
        }
    }

    /// <summary>Answers shared by every area.</summary>
    public static class Api
    {
        /// <summary>The status block {rc, response, success}; rc 0 is success.</summary>
        public static object Status(int rc, string response) => new { rc, response, success = rc == 0 };

        public static object Ok(string response) => Status(0, response);

        public static object Fail(string response) => Status(1, response);

        /// <summary>An amount as the answers show it, e.g. €2.50.</summary>
        public static string Euro(decimal amount) => "€" + amount.ToString("0.00", CultureInfo.InvariantCulture);

        /// <summary>Answers f(user) under the store's lock; 401 when the user token is missing, unknown or expired.</summary>
        public static IResult ForUser(Store store, string userToken, Func<User, object> f)
        {
            lock (store.Sync)
            {
                var user = store.UserOf(userToken);
                return user == null ? Results.Unauthorized() : Results.Json(f(user));
            }
        }

        /// <summary>Answers f() under the store's lock.</summary>
        public static IResult Locked(Store store, Func<object> f)
        {
            lock (store.Sync)
                return Results.Json(f());
        }
    }
}
