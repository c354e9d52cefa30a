/*
 * End-to-end tests that run the real site as a separate process and drive it over HTTP like a
 * browser. Site is a class fixture shared by every test, holding the process and its base URL.
 * Each SiteTests instance has its own cookie jar, so logging in changes only that client. Names
 * get a per-run suffix so they stay unique in a database that outlives the run. Record ids are
 * scraped from the returned HTML and fed into later requests.
 */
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
            // Binding to port 0 makes the OS pick a free port. The listener is stopped right away
            // so the site can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start"))) root = Path.GetDirectoryName(root);
            // setsid puts the script in a new process group whose id is its own pid. Dispose
            // relies on that to stop the whole group.
            start = Process.Start(new ProcessStartInfo("setsid", "./start " + port) { WorkingDirectory = root, UseShellExecute = false });
            Url = "http://127.0.0.1:" + port;
            // Polls the login page once a second. After 300 failed tries, the exception filter
            // turns false and the last exception escapes, failing the fixture.
            using (var client = new HttpClient())
                for (int i = 0; ; i++)
                    try { client.GetStringAsync(Url + "/Account/Login").Wait(); return; }
                    catch (Exception) when (i < 300) { Thread.Sleep(1000); }
        }

        public void Dispose()
        {
            // The leading "-" before the pid tells kill to signal the whole process group, so the
            // server started by the script stops too, not just the script.
            Process.Start("kill", "-TERM -- -" + start.Id).WaitForExit();
        }
    }

    //drives the site as a browser does, with cookies of its own; a test makes another instance for each other visitor
    public class SiteTests : IClassFixture<Site>
    {
        /// <summary>
        /// Ticks at class load, appended to each name so reruns against the same database do not
        /// collide with earlier rows.
        /// </summary>
        static readonly string run = DateTime.Now.Ticks.ToString();
        readonly Site site;
        readonly string url;
        /// <summary>
        /// Holds the auth and session cookies of this client's login only.
        /// </summary>
        readonly CookieContainer cookies = new CookieContainer();
        readonly HttpClient client;

        public SiteTests(Site site)
        {
            this.site = site;
            url = site.Url;
            client = new HttpClient(new HttpClientHandler { CookieContainer = cookies });
        }

        /// <summary>
        /// Throws on a non-success status, unlike Page.
        /// </summary>
        string Get(string path) => client.GetStringAsync(url + path).Result;

        //the page whatever its status, the Error view's 500 included
        string Page(string path) => client.GetAsync(url + path).Result.Content.ReadAsStringAsync().Result;

        string Post(string path, params string[] form)
        {
            // Each "key=value" is split at the first '=' only, so a value that itself contains '='
            // stays whole.
            var pairs = form.Select(f => f.Split(new[] { '=' }, 2)).Select(f => new KeyValuePair<string, string>(f[0], f[1]));
            return client.PostAsync(url + path, new FormUrlEncodedContent(pairs)).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Logging in posts the Signup form, and the result is whichever page the site renders
        /// next: Home on success or the login form with an error.
        /// </summary>
        string Login(string username, string password = "pw") => Post("/Account/Signup", "VM_USER.username=" + username, "VM_USER.password=" + password);

        //the id of the Edit link in the list's row that shows name
        static string Id(string list, string name) => Regex.Match(list, ">" + name + "</td>.*?/Load/(\\d+)").Groups[1].Value;

        /// <summary>
        /// Counts literal "&lt;tr&gt;" tags only, so a row tag that carries attributes is not
        /// counted.
        /// </summary>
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

        /// <summary>
        /// The department is saved by whoever this client is logged in as. The id comes from the
        /// Edit link in the list that Store returns.
        /// </summary>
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
            Login("sa", "sa");
            // Id 0 matches no company, so the Load action fails and the Error view is rendered.
            Assert.Contains("An error occurred", Page("/Company/Load/0"));
        }

        [Fact]
        public void OnchangeeventRendersTheLoadForm()
        {
            Login("sa", "sa");
            SaveDepartment("Typed");
            foreach (string c in new[] { "Company", "User", "Department", "Classroom", "IPCameraConfig" })
                Assert.Contains("action=\"/" + c + "/Store\"", Post("/" + c + "/onchangeevent"));
            //the form comes back with the company's departments
            foreach (string c in new[] { "Classroom", "IPCameraConfig" })
                Assert.Contains(">Typed" + run + "<", Post("/" + c + "/onchangeevent"));
        }

        [Fact]
        public void CompanyIsSavedEditedAndNeedsAName()
        {
            Login("sa", "sa");
            // Store answers with the list page plus the save message, which is where the new id is
            // scraped from.
            string list = Post("/Company/Store", "VM_COMPANY.id=0", "VM_COMPANY.name=Old" + run);
            Assert.Contains("Saved successfully.", list);
            string id = Id(list, "Old" + run);
            Assert.Contains("value=\"Old" + run + "\"", Get("/Company/Load/" + id));
            // Storing with the existing id replaces that row, so the old name vanishes and the new
            // one appears exactly once.
            list = Post("/Company/Store", "VM_COMPANY.id=" + id, "VM_COMPANY.name=New" + run);
            Assert.DoesNotContain("Old" + run, list);
            Assert.Single(Regex.Matches(list, ">New" + run + "<").Cast<Match>());
            Assert.Contains("The name field is required.", Post("/Company/Store", "VM_COMPANY.id=0", "VM_COMPANY.name="));
        }

        [Fact]
        public void UserKeepsTheChosenDepartmentsAndThePassword()
        {
            // The department ids come from Staff's company, and V is created in that same company.
            NewUser("Staff", 2, out string company);
            string d1 = SaveDepartment("D1"), d2 = SaveDepartment("D2");
            Login("sa", "sa");
            string users = Post("/User/Store", "VM_USER.id=0", "VM_USER.username=V" + run, "VM_USER.password=pv", "VM_USER.role=2", "VM_USER.company_id=" + company,
                "VM_USERDEPTS[0].choose=true", "VM_USERDEPTS[0].department_id=" + d1, "VM_USERDEPTS[1].choose=true", "VM_USERDEPTS[1].department_id=" + d2);
            string v = Id(users, "V" + run);
            string views = Get("/User/Views/" + v);
            Assert.Contains("D1" + run, views);
            Assert.Contains("D2" + run, views);
            Assert.Contains("checked=\"checked\"", Get("/User/SelectDepartment?comID=" + company + "&usrID=" + v));
            // No password field is sent, so the stored one is kept, which the later login with
            // "pv" proves. D2 is posted as not chosen, so the user's department assignments are
            // rewritten without it.
            Post("/User/Store", "VM_USER.id=" + v, "VM_USER.username=V" + run, "VM_USER.role=2", "VM_USER.company_id=" + company,
                "VM_USERDEPTS[0].choose=true", "VM_USERDEPTS[0].department_id=" + d1, "VM_USERDEPTS[1].choose=false", "VM_USERDEPTS[1].department_id=" + d2);
            views = Get("/User/Views/" + v);
            Assert.Contains("D1" + run, views);
            Assert.DoesNotContain("D2" + run, views);
            Assert.Contains("<h2>IP Camera Setup</h2>", Login("V" + run, "pv"));
            Assert.Contains("V" + run, Get("/Department/Views/" + d1));
            Assert.DoesNotContain("V" + run, Get("/Department/Views/" + d2));
        }

        [Fact]
        public void RoleGatesThePagesAndTheMenu()
        {
            // Role 2 is refused the Company pages, while the role 1 admin below sees the Company
            // and User links but has the other links hidden.
            NewUser("Gate", 2, out _);
            Assert.Contains("You have no permission", Get("/Company/Index"));
            var admin = new SiteTests(site);
            admin.NewUser("Admin", 1, out _);
            string home = admin.Get("/Home/Index");
            foreach (string c in new[] { "Company", "User" })
                Assert.Contains("href=\"/" + c + "\" >", home);
            foreach (string c in new[] { "Department", "Classroom", "DomainConfig", "IPCameraConfig" })
                Assert.Contains("href=\"/" + c + "\" style='display:none'", home);
            //each visitor keeps the role of its own login
            Assert.Contains("<h2>Departments</h2>", Get("/Department/Index"));
            //a visitor not logged in sees and saves nothing, nor one whose login outlived its session
            var anonymous = new SiteTests(site);
            Assert.Contains("You have no permission", anonymous.Get("/Company/Index"));
            anonymous.Post("/Company/Store", "VM_COMPANY.id=0", "VM_COMPANY.name=Anon" + run);
            anonymous.Post("/User/Store", "VM_USER.id=0", "VM_USER.username=Anon" + run, "VM_USER.role=1");
            Assert.DoesNotContain("Anon" + run, admin.Get("/Company/Index") + admin.Get("/User/Index"));
            // Only the auth cookie is copied, without admin's session cookie, and it is still
            // denied.
            anonymous.cookies.Add(new Uri(url), admin.cookies.GetCookies(new Uri(url))[".MONOAUTH"]);
            Assert.Contains("You have no permission", anonymous.Get("/Company/Index"));
        }

        [Fact]
        public void DepartmentsAndClassroomsBelongToTheCompany()
        {
            NewUser("A", 2, out _);
            string dep = SaveDepartment("Dep");
            Assert.Contains("The name field is required.", Post("/Department/Store", "VM_DEPARTMENT.id=0", "VM_DEPARTMENT.name="));
            string deps = Post("/Department/Store", "VM_DEPARTMENT.id=" + dep, "VM_DEPARTMENT.name=Dep2" + run);
            // A new company starts with no departments, so after the edit its list holds exactly
            // this one row.
            Assert.Equal(1, Rows(deps));
            Assert.Contains("Dep2" + run, Get("/Classroom/Load"));
            string room = Id(Post("/Classroom/Store", "VM_CLASSROOM.id=0", "VM_CLASSROOM.name=Room" + run, "VM_CLASSROOM.department_id=" + dep), "Room" + run);
            Assert.Contains("The name field is required.", Post("/Classroom/Store", "VM_CLASSROOM.id=0", "VM_CLASSROOM.name=", "VM_CLASSROOM.department_id=" + dep));
            string rooms = Post("/Classroom/Store", "VM_CLASSROOM.id=" + room, "VM_CLASSROOM.name=Room2" + run, "VM_CLASSROOM.department_id=" + dep);
            Assert.Equal(1, Rows(rooms));
            Assert.Contains("Room2" + run, rooms);
            // B belongs to another company, so A's department and classroom are neither listed nor
            // reachable by id.
            NewUser("B", 2, out _);
            Assert.DoesNotContain("Dep2" + run, Get("/Department/Index") + Page("/Department/Views/" + dep));
            Assert.DoesNotContain("Room2" + run, Get("/Classroom/Index") + Page("/Classroom/Load/" + room));
        }

        [Fact]
        public void DomainConfigIsSavedAndEdited()
        {
            Login("sa", "sa");
            // Domain configs have no company, so sa can save and edit them directly.
            string list = Post("/DomainConfig/Store", "VM_DOMAINCONFIG.id=0", "VM_DOMAINCONFIG.domain_name=old" + run, "VM_DOMAINCONFIG.ip_address=127.0.0.1");
            list = Post("/DomainConfig/Store", "VM_DOMAINCONFIG.id=" + Id(list, "old" + run), "VM_DOMAINCONFIG.domain_name=new" + run, "VM_DOMAINCONFIG.ip_address=127.0.0.2");
            Assert.DoesNotContain("old" + run, list);
            Assert.Contains(">new" + run + "</td><td>127.0.0.2<", list);
        }

        [Fact]
        public void CamerasAreListedByDepartmentWithItsClassrooms()
        {
            NewUser("Cam", 2, out _);
            string a = SaveDepartment("DA"), b = SaveDepartment("DB");
            Post("/Classroom/Store", "VM_CLASSROOM.id=0", "VM_CLASSROOM.name=RA" + run, "VM_CLASSROOM.department_id=" + a);
            Post("/Classroom/Store", "VM_CLASSROOM.id=0", "VM_CLASSROOM.name=RB" + run, "VM_CLASSROOM.department_id=" + b);
            // Only classrooms of department a are offered.
            string rooms = Get("/IPCameraConfig/SelectClassRoom?deptID=" + a);
            Assert.Contains("RA" + run, rooms);
            Assert.DoesNotContain("RB" + run, rooms);
            foreach (string d in new[] { a, b })
                Post("/IPCameraConfig/Store", "VM_IPCAMERACONFIG.id=0", "VM_IPCAMERACONFIG.camera_name=Cam" + d, "VM_IPCAMERACONFIG.camera_ip=127.0.0.1",
                    "VM_IPCAMERACONFIG.record_path=/tmp", "VM_IPCAMERACONFIG.department_id=" + d, "VM_IPCAMERACONFIG.classroom_id=1");
            // Both cameras of this new company are listed. Searching with department 0 also lists
            // both, while department a lists only its own camera.
            Assert.Equal(2, Rows(Get("/IPCameraConfig/Index")));
            string found = Post("/IPCameraConfig/Search", "VM_DEPARTMENT.id=" + a);
            Assert.Contains(">Cam" + a + "<", found);
            Assert.DoesNotContain(">Cam" + b + "<", found);
            Assert.Equal(2, Rows(Post("/IPCameraConfig/Search", "VM_DEPARTMENT.id=0")));
            Assert.Contains("The camera_name field is required.", Post("/IPCameraConfig/Store", "VM_IPCAMERACONFIG.id=0", "VM_IPCAMERACONFIG.camera_name=", "VM_IPCAMERACONFIG.department_id=" + a));
        }

        [Fact]
        public void StreamSendsTheNewestNonEmptyFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "stream" + run);
            Directory.CreateDirectory(dir);
            // Files 0, 1 and 2.mp4 hold "old", "new" and nothing, dated 3, 2 and 1 minutes ago.
            // The newest file is empty, so the expected answer is 1.mp4's "new".
            var files = new[] { "old", "new", "" };
            for (int i = 0; i < 3; i++)
            {
                File.WriteAllText(Path.Combine(dir, i + ".mp4"), files[i]);
                File.SetLastWriteTime(Path.Combine(dir, i + ".mp4"), DateTime.Now.AddMinutes(i - 3));
            }
            string index = "/Stream/Index?id=" + Uri.EscapeDataString(dir);
            // Not logged in at this point, so the file content must not come back.
            Assert.NotEqual("new", Page(index));
            //only a folder that a camera of the company records to
            NewUser("Play", 2, out _);
            // Logged in, but no camera of this company records to dir yet.
            Assert.Equal(HttpStatusCode.NotFound, client.GetAsync(url + index).Result.StatusCode);
            Post("/IPCameraConfig/Store", "VM_IPCAMERACONFIG.id=0", "VM_IPCAMERACONFIG.camera_name=Play", "VM_IPCAMERACONFIG.record_path=" + dir);
            var video = client.GetAsync(url + index).Result;
            Assert.Equal("video/mp4", video.Content.Headers.ContentType.MediaType);
            Assert.Equal("new", video.Content.ReadAsStringAsync().Result);
            // The view page's video tag points to a URL that serves the same newest non-empty
            // file.
            string src = Regex.Match(Get("/Stream/view?id=" + Uri.EscapeDataString(dir)), "<video[^>]* src=\"([^\"]+)\"").Groups[1].Value;
            Assert.Equal("new", client.GetStringAsync(url + src).Result);
        }
    }
}
