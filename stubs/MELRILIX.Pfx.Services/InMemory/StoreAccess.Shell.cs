// The stand-in's own wiring (no real counterpart): the shell stand-in's document module works on the in-memory server under its lock, as the service clients do.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MELRILIX.Document.UI.Shell")]
