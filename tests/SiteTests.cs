using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace IpCameraSetup.Tests
{
    //starts the site with the README's start command on a free loopback port, stops it at the end
    public class Site : IDisposable
    {
        public readonly string Url;
        readonly Process start;

        public Site()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start"))) root = Path.GetDirectoryName(root);
            start = Process.Start(new ProcessStartInfo("setsid", "./start " + port) { WorkingDirectory = root, UseShellExecute = false });
            Url = "http://127.0.0.1:" + port;
            using (var client = new HttpClient())
                for (int i = 0; ; i++)
                    try { client.GetStringAsync(Url + "/Account/Login").Wait(); return; }
                    catch (Exception) when (i < 300) { Thread.Sleep(1000); }
        }

        public void Dispose()
        {
            Process.Start("kill", "-TERM -- -" + start.Id).WaitForExit();
        }
    }

    //drives the site as a browser does; the role lives in Application state, so the tests of this one class run one after another
    public class SiteTests : IClassFixture<Site>
    {
        static readonly string run = DateTime.Now.Ticks.ToString();
        readonly string url;
        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public SiteTests(Site site) { url = site.Url; }

        string Get(string path) => client.GetStringAsync(url + path).Result;

        string Post(string path, params string[] form)
        {
            var pairs = form.Select(f => f.Split(new[] { '=' }, 2)).Select(f => new KeyValuePair<string, string>(f[0], f[1]));
            return client.PostAsync(url + path, new FormUrlEncodedContent(pairs)).Result.Content.ReadAsStringAsync().Result;
        }

        string Login(string username, string password = "pw") => Post("/Account/Signup", "VM_USER.username=" + username, "VM_USER.password=" + password);

        //the id of the Edit link in the list's row that shows name
        static string Id(string list, string name) => Regex.Match(list, ">" + name + "</td>.*?/Load/(\\d+)").Groups[1].Value;

        static int Rows(string list) => Regex.Matches(list, "<tr>").Count;

        //sa saves a new company and a user of that role in it, who then logs in
        string NewUser(string name, int role, out string company)
        {
            Login("sa", "sa");
            company = Id(Post("/Company/Store", "VM_COMPANY.id=0", "VM_COMPANY.name=" + name + run), name + run);
            Post("/User/Store", "VM_USER.id=0", "VM_USER.username=" + name + run, "VM_USER.password=pw", "VM_USER.role=" + role, "VM_USER.company_id=" + company);
            Login(name + run);
            return name + run;
        }

        string SaveDepartment(string name) => Id(Post("/Department/Store", "VM_DEPARTMENT.id=0", "VM_DEPARTMENT.name=" + name + run), name + run);

        [Fact]
        public void SaLogsInAndReachesHomeWithTheMenu()
        {
            string home = Login("sa", "sa");
            Assert.Contains("<h2>IP Camera Setup</h2>", home);
            foreach (string c in new[] { "Company", "User", "Department", "Classroom", "DomainConfig", "IPCameraConfig" })
                Assert.Contains("href=\"/" + c + "\" >", home);
        }

        [Fact]
        public void WrongPasswordShowsTheCredentialsErrorOnLogin()
        {
            string page = Login("sa", "wrong");
            Assert.Contains("Wrong username or password.", page);
            Assert.Contains("action=\"/Account/Signup\"", page);
        }

        [Fact]
        public void LogoutReturnsToLogin()
        {
            Login("sa", "sa");
            Assert.Contains("action=\"/Account/Signup\"", Get("/Account/Logout"));
        }

        [Fact]
        public void PagesAndTheErrorViewRender()
        {
            Assert.Contains("Your application description page.", Get("/Home/About"));
            Assert.Contains("Your contact page.", Get("/Home/Contact"));
            foreach (string page in new[] { "/Account/Index", "/Access/Index", "/Common/Index" })
                Get(page);
            Assert.Contains("An error occurred", client.GetAsync(url + "/Company/Load/0").Result.Content.ReadAsStringAsync().Result);
        }








    }
}
