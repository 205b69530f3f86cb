using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Zalronia.Tests")]
