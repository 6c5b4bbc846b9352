/*
 * Detects a previous running instance through a named system mutex: opening it succeeds when
 * another process created it, while the first process gets the open failure, sets IsFirstInstance
 * and creates the mutex unowned.
 */
using System;
using System.Threading;


namespace PRILANIX
{

   class SingleInstance
   {
      const string MUTEX_NAME = "PRILANIXApplicationInstance";

      public bool IsFirstInstance { get; private set; }
      public Mutex Mutex { get; private set; }


      public SingleInstance()
      {
         Mutex        = null;
         IsFirstInstance = false;

         try
         {
            Mutex = Mutex.OpenExisting(MUTEX_NAME);
         }
         catch(System.Threading.WaitHandleCannotBeOpenedException ex)
         {
            string tmp = ex.Message;
            IsFirstInstance = true;
         }

         if(Mutex == null)
         {
            // Dit is de eerste aanroep
            Mutex = new Mutex(false, MUTEX_NAME);
            GC.KeepAlive(Mutex);
         }
      }
   }
}
