/*
 * This is a shared zero-length array per element type, reused instead of allocating new empty
 * arrays.
 */
using System;
namespace Mono
{
	static class Empty<T>
	{
		public static readonly T [] Array = new T [0];
	}
}
