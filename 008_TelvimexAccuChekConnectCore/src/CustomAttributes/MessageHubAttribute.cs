/*
 * Marker attribute with no members, arguments or stored data.
 */
using System;
 
 namespace Telvimex.AccuChekConnect.Core.CustomAttributes
 {
     public class MessageHubAttribute : Attribute
     {
         public MessageHubAttribute()
         {
         }
     }
 }
