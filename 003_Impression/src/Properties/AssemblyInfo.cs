using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Impression.Tests")]
