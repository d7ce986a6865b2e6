using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Solnolia.Tests")]
