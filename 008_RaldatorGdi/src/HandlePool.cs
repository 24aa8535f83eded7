namespace Raldator.Gdi {
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;

    using MarketManager.Core;

    /// <summary>
    /// Verwaltet zu einem T einen von T::Handle generierten Gdi-Handle (IntPtr) und zählt die Verweise des Handle. 
    /// </summary>
    /// <typeparam name="T">Die Klasse, zu der ein IntPtr Handle verwaltet werden soll</typeparam>
    /// <remarks>Die Reference-Class HandleRef ist der eigentliche Wrapper für einen Gdi-Handle (IntPtr). Der Rückgabetyp eines PInvoke gibt immer einen IntPtr zurück. Der PInvoke-Layer verwendet intern generell nur IntPtrs.
    /// Grund für diesen Wrapper ist, dass der Count der verweisenden Referenzen dynamisch gezählt wird. Erst wenn der Count Null wird (und somit keine Verweise mehr vorhanden sind), wird der Gdi-Handle gelöscht.
    /// </remarks>
    internal class HandlePool<T> where T : IHandleDefinition {
        //--- Static members --------------------------------------------------
        /// <summary>
        /// Liest die TraceClassId, die der Übersicht halber immer von T brutto abgeleitet wird. Die TraceClassId wird bei mehreren Instanzen nur einmal berechnet. 
        /// </summary>
        private static String TraceClassId{
            get{ 
                // Lazy and unsynchronized: two threads may both build the string, which is
                // harmless because both produce the same value.
                if(HandlePool<T>.traceClassId==null){ 
                    HandlePool<T>.traceClassId="HandlePool<"+typeof(T).Name+">";
                }
                return HandlePool<T>.traceClassId; 
            }
        }

        /// <summary>
        /// Diese Routine setzt einheitlich den gewünschten Trace-Typ ein
        /// </summary>
        /// <param name="traceLevel">[in] Der Trace-Typ</param>
        /// <param name="message">[in] Die Nachricht ohne Id-Info, die wird vorher durch die aufrufende Routine angehängt.</param>
        private static void WriteTraceLine(TraceLevel traceLevel,String message) {
            // The level check happens here as well as at the callers; callers check first so the
            // message string is not built when tracing is off.
            if ((Int32)Util.TraceLevel>=(Int32)traceLevel) { 
                // The first three letters of the level name prefix each line, e.g.
                // "Ver@HandlePool<GdiFont>@@...".
                AppUtils.Logger.Info(traceLevel.ToString().Substring(0,3)+"@"+HandlePool<T>.TraceClassId+"@@"+message);
            }
        }

        /// <summary>
        /// Holt den von der T-Klasse mit T::Handle bereitgestellten Gdi-Handle
        /// </summary>
        /// <param name="definition">[in] Die Referenz auf den T-Klasseninstanz</param>
        /// <returns>IntPtr Der IntPtr-Gdi-Handle auf dii Gdi-Zeichenressource</returns>
        /// <remarks>Erst durch den rauf und runter Count wird festgestellt, ob ein Handle gelöscht werden muss. Ein uneingeschränkter Create und Delete-Gdi-Handle wird praktisch verhindert. Über Id psudo-zwingend für alle Zeichenattribute.</remarks>
        public static IntPtr GetHandle(T definition) {
            // The pool is keyed only by Id: two definitions with the same Id share one handle,
            // whatever else differs between them.
            Int32 id=definition.Id;
            HandleReference handleReference;
                    
            // First request for an Id: definition.Handle is read only here, so the native object
            // is created once per Id while the count is above zero.
            if(!HandlePool<T>.dictionary.TryGetValue(id,out handleReference)) {
                //--- Dieser Gdi-Handle ist noch nicht vorhanden ----------------
                if((Int32)Util.TraceLevel>=(Int32)TraceLevel.Verbose) { 
                    HandlePool<T>.WriteTraceLine(TraceLevel.Verbose,"Neues Handle "+id.ToString()+" wird erstellt.");
                }
                //---------------------------------------------------------------
                // Jetzt wird der unsignierte Gdi-Handle in die handleReference übertragen...
                handleReference=new HandleReference(definition.Handle);
                //---------------------------------------------------------------
                // ...und mit dem Key im dictionary zugeordnet.
                HandlePool<T>.dictionary.Add(id,handleReference);
            }
            else{
                //--- Dieser Gdi-Handle ist schon vorhanden ---------------------
                handleReference.Increment();
                if((Int32)Util.TraceLevel>=(Int32)TraceLevel.Verbose) { 
                    HandlePool<T>.WriteTraceLine(TraceLevel.Verbose,"Vorhandenes Handle '"+id.ToString()+"' wird verwendet mit Count "+handleReference.Count.ToString()+".");
                }
            }
            return handleReference.Handle;
        }

        /// <summary>
        /// Gibt die Referenz auf den Handle wieder frei
        /// </summary>
        /// <param name="definition">[in] Die Referenz auf den T-Klasseninstanz</param>
        /// <remarks>Erst durch den rauf und runter Count wird festgestellt, ob ein Handle gelöscht werden muss. Ein uneingeschränkter Create und Delete-Gdi-Handle wird praktisch verhindert.</remarks>
        public static void ReleaseHandle(T definition) {
            Int32 id=definition.Id;
            HandleReference handleReference;

            //--- Abgleich, ob der Zeichen-Id überhaupt bekannt ist!? ---
           if(HandlePool<T>.dictionary.TryGetValue(id,out handleReference)) { 
                // Only the release that brings the count to zero deletes the native object, e.g.
                // three GetHandle calls and then three releases delete it on the third.
                if(handleReference.Decrement()==0){
                    //--- Der Gdi-Handle muss gelöscht werden ---------------------
                    if((Int32)Util.TraceLevel>=(Int32)TraceLevel.Verbose) { 
                        HandlePool<T>.WriteTraceLine(TraceLevel.Verbose,"Handle '"+id.ToString()+"' wird gelöscht.");
                    }
                    //-------------------------------------------------------------
                    // Der Gdi-Handle wird endgültig gelöscht.
                    Gdi32.DeleteObject(handleReference.Handle);
                    //-------------------------------------------------------------
                    // Die HndleReference-Klasse wird aus dem Dictionary entfernt
                    HandlePool<T>.dictionary.Remove(id);
                }
                else {
                    if((Int32)Util.TraceLevel>=(Int32)TraceLevel.Verbose) { 
                        HandlePool<T>.WriteTraceLine(TraceLevel.Verbose,"Handle '"+id.ToString()+"' wird reduziert auf Count "+handleReference.Count.ToString()+".");
                    }
                }
            }
        }

        //--- Members ---------------------------------------------------------
        private static String traceClassId=null;

        /// <summary>
        /// Static per closed generic type: each T has its own pool. The dictionary is not locked,
        /// so callers on several threads race.
        /// </summary>
        private static Dictionary<Int32,HandleReference> dictionary=new Dictionary<Int32,HandleReference>();

        //--- Subclasses ------------------------------------------------------
        /// <summary>
        /// Behält die Referenz auf den indirekten Gdi-Handle (IntPtr) und zählt die Verweise darauf.
        /// </summary>
        private class HandleReference {
            //--- Constructor -------------------------------------------------
            public HandleReference(IntPtr handle) {
                this.handle=handle;
            }
            
            //--- Properties --------------------------------------------------
            /// <summary>
            /// Liefert den verwalteten Gdi-Handle (IntPtr)
            /// </summary>
            public IntPtr Handle {
                get {
                    return this.handle;
                }
            }

            /// <summary>
            /// Liefert die Anzahl der Referenzierung auf den verwalteten Gdi-Handle
            /// </summary>
            public Int32 Count {
                get {
                    return this.count;
                }
            }

            //--- Public ------------------------------------------------------
            public void Increment() {
                this.count++;
            }

            public Int32 Decrement() {
                // Pre-decrement returns the new value, which the caller compares with zero.
                return --this.count;
            }

            //--- Members -----------------------------------------------------

            /// <summary>
            /// Der Gdi-Handle (IntPtr), der von der T-Instanz bereitgestellt wird.
            /// </summary>
            private IntPtr handle;

            /// <summary>
            /// Diese Referenz-Zähler (Gdi-Handle wird nur dann zerstört, wenn der Zähler Null ist) startet immer bei 1, d.h. ab Objekt-Instanzierung wird der Gdi-Handle mitgezählt.  
            /// </summary>
            private Int32 count=1;
        }

    }
}
