using System.Runtime.CompilerServices;

// The tests act as the program itself (SecureDAL.ForceInternal).
[assembly: InternalsVisibleTo("Welnenix.Tests")]
