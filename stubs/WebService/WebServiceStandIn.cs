// Stands in for the WorkTracker web service that the desktop client calls at ApiHostBase, which is
// not in this code base: it answers the client's requests through the business layer (device
// links, clocking records, employees) over the in-memory stand-in for the database. Sign-in is a
// stand-in too: the user is the login given at start, whom it adds as an employee.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Newtonsoft.Json;
using ClockingRecord = Elnetro.WorkTracker.Bll.BO.ClockingRecord;
using DeviceLink = Elnetro.WorkTracker.Bll.BO.DeviceLink;

namespace Elnetro.WorkTracker.Stubs
{
    public class WebServiceStandIn : IDisposable
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _user;
        private Thread _thread;

        public WebServiceStandIn(string prefix, string user)
        {
            _user = user;
            _listener.Prefixes.Add(prefix);
            var employees = new EmployeeBll(UnitOfWork);
            var employee = new Employee
            {
                IdEmployee = Guid.NewGuid(),
                Name = user.Split('@')[0],
                EnterpriseEmail = user,
                AdmissionDate = DateTime.Today,
                ERPCode = new ErpCodeBll(UnitOfWork).GetNextERPCode(DateTime.Today)
            };
            employee.IdManager = employee.IdEmployee;
            employees.Insert(employee);
            employees.Save();
        }

        public InMemoryUnitOfWork UnitOfWork { get; } = new InMemoryUnitOfWork();

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            _listener.Close();
            _thread?.Join();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }

                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception exception)
                {
                    Reply(context.Response, HttpStatusCode.InternalServerError, exception.Message);
                }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            var path = request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            if (path == "")
            {
                Reply(response, HttpStatusCode.OK, "WorkTracker web service stand-in", "text/html");
            }
            else if (path == "/clocking/link" || path == "/clocking/unlink")
            {
                var key = Encoding.UTF8.GetString(Convert.FromBase64String((request.QueryString["key"] ?? "").Trim('\'')));
                Reply(response, HttpStatusCode.OK, JsonConvert.SerializeObject(path == "/clocking/link" ? Link(key, request) : Unlink(key)));
            }
            else if (path.StartsWith("/api/"))
            {
                var link = new DeviceLinkBll(UnitOfWork).GetCurrentLinkByKey(request.Headers["AVG-Authorize"] ?? "");
                if (link == null)
                {
                    Reply(response, HttpStatusCode.Unauthorized, "This machine is not linked.");
                    return;
                }

                Api(path.Substring("/api/".Length), link.UserId, request.QueryString, response);
            }
            else
            {
                Reply(response, HttpStatusCode.NotFound, "Not found.");
            }
        }

        private object Link(string key, HttpListenerRequest request)
        {
            var links = new DeviceLinkBll(UnitOfWork);
            if (links.GetCurrentLinkByKey(key) != null)
            {
                return new { ErrorCode = 1, ErrorMessage = "This machine is already linked." };
            }

            if (links.GetCurrentLink(_user) != null)
            {
                return new { ErrorCode = 2, ErrorMessage = "The user is already linked to another machine." };
            }

            links.Insert(new DeviceLink { UserId = _user, Key = key, LinkDate = DateTime.Now, MachineIP = request.RemoteEndPoint?.Address.ToString() });
            links.Save();
            return new { UserId = _user, Key = key };
        }

        private object Unlink(string key)
        {
            var links = new DeviceLinkBll(UnitOfWork);
            var link = links.GetCurrentLinkByKey(key);
            if (link == null)
            {
                return new { ErrorCode = 3, ErrorMessage = "This machine is not linked." };
            }

            link.UnlinkDate = DateTime.Now;
            links.Update(link);
            links.Save();
            return new { };
        }

        private void Api(string call, string user, NameValueCollection query, HttpListenerResponse response)
        {
            var records = new ClockingRecordBll(UnitOfWork);
            var last = records.GetLastCheckIn(user);
            var open = last != null && last.CheckOut == null;
            switch (call)
            {
                case "linkeduser":
                    Reply(response, HttpStatusCode.OK, JsonConvert.SerializeObject(new { Id = user }));
                    break;
                case "lastcheckin":
                    Reply(response, HttpStatusCode.OK, JsonConvert.SerializeObject(last, JsonSettings));
                    break;
                case "isactivecheck":
                    Reply(response, HttpStatusCode.OK, JsonConvert.SerializeObject(open));
                    break;
                case "checkin" when open:
                    Reply(response, HttpStatusCode.Conflict, "A check-in is already open.");
                    break;
                case "checkin":
                    records.Insert(new ClockingRecord { UserId = user, CheckIn = DateTime.Now });
                    records.Save();
                    Reply(response, HttpStatusCode.OK, "{}");
                    break;
                case "checkout" when !open:
                    Reply(response, HttpStatusCode.Conflict, "No check-in is open.");
                    break;
                case "checkout":
                    // With a time, the check-out is at that time today and the span the client
                    // kept is its elapsed time.
                    var time = query["time"];
                    var span = query["span"];
                    last.CheckOutDateTime = DateTime.Now;
                    last.CheckOut = string.IsNullOrEmpty(time) ? DateTime.Now : DateTime.Today + TimeSpan.Parse(time, CultureInfo.InvariantCulture);
                    last.ElapsedTime = string.IsNullOrEmpty(time) || string.IsNullOrEmpty(span) ? (TimeSpan?)null : TimeSpan.Parse(span, CultureInfo.InvariantCulture);
                    records.Update(last);
                    records.Save();
                    Reply(response, HttpStatusCode.OK, "{}");
                    break;
                default:
                    Reply(response, HttpStatusCode.NotFound, "Not found.");
                    break;
            }
        }

        private static void Reply(HttpListenerResponse response, HttpStatusCode status, string body, string contentType = "text/plain")
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            response.StatusCode = (int)status;
            response.ContentType = contentType + "; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
