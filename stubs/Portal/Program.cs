// Stand-in for the electricity company's portal server (not reachable from here): starts the portal on 127.0.0.1:8085 or --urls / PORTAL_URLS.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Portal
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            PortalServer.Build(args).Run();
        }
    }

    public static class PortalServer
    {
        const string Privacy = "<html><head><title>Privacy Policy</title></head><body><h2>Privacy Policy</h2><p>The app uses your consumer number, "
            + "name, mobile number and e-mail id only to show your bills, payments and complaints and to send you one-time passwords.</p>"
            + "<p>We share them with no one except as the law requires.</p></body></html>";

        // The banner art is missing: every banner is a blank 1x1 white GIF (two-colour table, LZW codes clear, 0, end).
        static readonly byte[] Blank = { (byte)'G', (byte)'I', (byte)'F', (byte)'8', (byte)'9', (byte)'a', 1, 0, 1, 0, 0x80, 0, 0,
            0xFF, 0xFF, 0xFF, 0, 0, 0, 0x2C, 0, 0, 0, 0, 1, 0, 1, 0, 0, 2, 2, 0x44, 0x01, 0, 0x3B };

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.WebHost.UseUrls(builder.Configuration["urls"] ?? Environment.GetEnvironmentVariable("PORTAL_URLS") ?? "http://127.0.0.1:8085");
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var data = PortalData.Load(Environment.GetEnvironmentVariable("PORTAL_SEED") ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton(data);
            var app = builder.Build();
            var files = new ConcurrentDictionary<string, byte[]>();

            app.MapPost("/PortalAppAPI/AppAPI.php", async ctx =>
            {
                var form = await ctx.Request.ReadFormAsync();
                await Html(ctx, data.Api(form["tag"], k => form[k].ToString(), ctx.Request.Scheme + "://" + ctx.Request.Host));
            });
            app.MapGet("/genratePDF", ctx =>
            {
                var q = ctx.Request.Query;
                return Html(ctx, data.Generate(q["tag"], k => q[k].ToString().Trim(), (file, pdf) => files[file] = pdf));
            });
            app.MapGet("/EBill/PortalAppAPI/PrivacyPolicy/PrivacyPolicy.htm", ctx => Html(ctx, Privacy));
            app.MapGet("/EBill/PortalAppAPI/Banners/{file}", ctx =>
                Send(ctx, data.banners.Contains(ctx.Request.RouteValues["file"] as string) ? Blank : null, "image/gif"));
            app.MapGet("/EBill/PortalAppAPI/{folder}/{file}", ctx =>
                Send(ctx, files.GetValueOrDefault(ctx.Request.RouteValues["folder"] + "/" + ctx.Request.RouteValues["file"]), "application/pdf"));
            app.MapGet("/paytm/QuickPay1.php", ctx =>
            {
                var q = ctx.Request.Query;
                return Html(ctx, data.QuickPay(q["consnumber"], q["email"], q["mobile"]));
            });
            return app;
        }

        static Task Send(HttpContext ctx, byte[] body, string type)
        {
            if (body == null)
            {
                ctx.Response.StatusCode = 404;
                return Task.CompletedTask;
            }
            ctx.Response.ContentType = type;
            return ctx.Response.Body.WriteAsync(body, 0, body.Length);
        }

        static Task Html(HttpContext ctx, string body)
        {
            ctx.Response.ContentType = "text/html; charset=utf-8";
            return ctx.Response.WriteAsync(body);
        }
    }
}
