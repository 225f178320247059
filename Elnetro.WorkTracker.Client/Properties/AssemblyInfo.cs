using System.Runtime.InteropServices;

// Names the client's single-instance mutex and its wake-up event (Program.AppGuid); keep it the
// same across versions.
[assembly: Guid("5670ae8d-3cd6-4bb6-9b08-a27e24d54392")]
