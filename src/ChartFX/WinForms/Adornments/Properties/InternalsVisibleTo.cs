using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Adornments.Tests")]
