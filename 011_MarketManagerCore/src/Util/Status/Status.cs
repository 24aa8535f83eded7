/*
 * Keeps one shared list of status listeners and passes every status line to each of them in turn.
 * All members are static and the constructor is private, so the class works as a single
 * process-wide relay. Add, Remove, Clear and WriteLine all lock the same private object. While
 * listeners are being called, no other thread can change the list or start another broadcast until
 * every listener has returned.
 */
using System.Collections.Generic;

namespace MarketManager.Core.Util.Status
{
   /// <summary>
   /// This class is a status repeater that repeats status informations to all registered <see cref="IStatusListener"/>s.
   /// </summary>
   public sealed class Status
   {
      /// <summary>
      /// Because the constructor is private, no instance can be created outside the class;
      /// everything is used through the static members.
      /// </summary>
      private Status()
      {  
      }

      #region IStatusListener Member

      /// <summary>
      /// Writes status infomation (e.g. store statistics).
      /// </summary>
      /// <param name="statusType">The specific type of the status.</param>
      /// <param name="line">The status information.</param>
      public static void WriteLine(StatusType statusType, string line)
      {  
         // The lock is held for the whole loop. Listeners therefore run in registration order, one
         // broadcast at a time, and other threads calling Add, Remove or Clear wait until the loop
         // ends.
         lock (listenersLock)
         {
            // The count is read once before the loop starts. A listener that registers another
            // listener on the same thread does not cause that new listener to get the current
            // line.
            int count = listeners.Count;
            for (int i = 0; i < count; i++)
            {
               listeners[i].WriteLine(statusType, line);
            }
         }
      }

      /// <summary>
      /// Writes status infomation (e.g. store statistics).
      /// </summary>
      /// <param name="line">The status information.</param>
      public static void WriteLine(string line)
      {
         // Lines written without a type are broadcast as StatusType.Default.
         WriteLine(StatusType.Default, line);
      }

      #endregion

      #region Static List Mamagement

      /// <summary>
      /// Adds the given <see cref="IStatusListener"/> to the list of registered listeners.
      /// </summary>
      /// <param name="statusListener">The <see cref="IStatusListener"/> to add.</param>
      public static void Add(IStatusListener statusListener)
      {
         lock (listenersLock)
         {
            // The list does not check for duplicates, so a listener added twice gets every line
            // twice.
            listeners.Add(statusListener);
         }
      }

      /// <summary>
      /// Removes the given <see cref="IStatusListener"/> from the list of registered listeners.
      /// </summary>
      /// <param name="statusListener">The <see cref="IStatusListener"/> to remove.</param>
      public static void Remove(IStatusListener statusListener)
      {
         lock (listenersLock)
         {
            // List.Remove takes out only the first matching entry, and a listener that was never
            // added is silently ignored.
            listeners.Remove(statusListener);
         }
      }

      /// <summary>
      /// Clears the list of registered listeners.
      /// </summary>
      public static void Clear()
      {
         lock (listenersLock)
         {
            listeners.Clear();
         }
      }

      #endregion

      /// <summary>
      /// The list of registered listeners.
      /// </summary>
      static List<IStatusListener> listeners = new List<IStatusListener>();
      /// <summary>
      /// This private object guards listeners. Code outside the class cannot take the same lock.
      /// </summary>
      static object listenersLock = new object();
   }
}
