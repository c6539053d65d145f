/*
 * Declares the containers behind label data. DatiTabelleEtichette groups a label-format
 * collection, an Espositori collection and a list of product records. Espositori meets ICollection
 * while holding nothing: Count is zero and CopyTo writes nothing.
 */
using System;
using System.Collections.Generic;

namespace GarvoRo
{
    public  class DatiTabelle
    {
        public DatiTabelle()
        {
        }
    }

    public class Espositori : System.Collections.ICollection
    {
        public Espositori()
        {

        }

        #region ICollection Members

        public void CopyTo(Array a, int index)
        {
            
        }

        public int Count
        {
            get { return 0; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        #endregion

        #region IEnumerable Members

        public System.Collections.IEnumerator GetEnumerator()
        {
            // A new empty ArrayList supplies the enumerator, so a foreach over Espositori runs
            // zero times.
            return new System.Collections.ArrayList().GetEnumerator();
        }

        #endregion
    }

    public class Espositore
    {
        public Espositore()
        {

        }
    }


    public class DatiTabelleEtichette
    {
        private DatiTabelle dts;
        

        public FormatiEtichette ForEt;
        public Espositori Espositori;

        /// <summary>
        /// Created empty with the object, so callers can add product records at once without a null
        /// check.
        /// </summary>
        public System.Collections.Generic.List<GarvoRo.DatiProdottiEtichette> lstProd = new List<DatiProdottiEtichette>();


        public DatiTabelleEtichette()
        {
            
        }

        internal string nuovo_primario()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
