using System.Runtime.CompilerServices;

// the tests open the program's internal main window and screens
[assembly: InternalsVisibleTo("Solnolia.Tests")]
