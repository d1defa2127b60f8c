// The stand-in's own wiring (no real counterpart): the shared document UI stand-in's caches and helpers read the in-memory server as the product's read the services.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MELRILIX.Document.UI.Common")]
