/*
 * Declares an exception type that adds no members of its own to System.Exception.
 */
using System;

namespace GarroNixInternalInterfaces {
   public class HasLinksEx : Exception {
   }
}
