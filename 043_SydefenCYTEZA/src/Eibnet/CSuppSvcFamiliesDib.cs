namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CSuppSvcFamiliesDib supported service families description information block
    /// </summary>
    public class CSuppSvcFamiliesDib : CDib
    {
        //! list of the supported service families
        protected System.Collections.ArrayList m_oServiceFamilyList;
        /// <summary>
        /// Constructor
        /// </summary>
        public CSuppSvcFamiliesDib()
        {
            // The length starts at the 2-octet base, and Add grows it by 2 for each family.
            m_nStructureLength = 2;
            m_eDescriptionType = DescType.DescTypeSuppSvcFamilies;
            m_oServiceFamilyList = new System.Collections.ArrayList();
        }
        public override CoreResult ToProtocolRep(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            base.ToProtocolRep(ref Packet);
            foreach (CServiceFamily oSvcFam in m_oServiceFamilyList)
            {
                oSvcFam.ToProtocolRep(ref Packet);
            }
            return (eRetVal);
        }
        public override CoreResult Initialize(ref System.Collections.ArrayList Packet)
        {
            CoreResult eRetVal = CoreResult.CoreResultNoError;
            // The base reads the block length, so nSize becomes the number of family octets; for a
            // length of 8 that is 6, which is three families.
            base.Initialize(ref Packet);
            int nSize = m_nStructureLength - base.GetSize(0);
            // Each family takes 2 octets. An odd remainder drives nSize below zero and ends the
            // loop; a length under 2 reads no families.
            while (nSize > 0)
            {
                CServiceFamily oSvcFam = new CServiceFamily();
                try
                {
                    oSvcFam.Initialize(ref Packet);
                }
                catch (System.Exception Ex)
                {
                    Sydefen.Definitions.SimpleTrace.Error("Could not initialize service family data" + Ex.ToString());
                    throw new CytezaIpException("Could not initialize service family data", Ex);
                }
                nSize -= oSvcFam.GetSize(0);
                Add(oSvcFam);
                // Add has already added 2 while this line takes 2 away, so after decoding the
                // length still equals the value read.
                m_nStructureLength -= oSvcFam.GetSize(0);
            }
            return (eRetVal);
        }
        public override int GetSize(int nDerivedTotalSize)
        {
            int nRetVal = 0;
            int nServiceFamilySize = 0;
            foreach (CServiceFamily oSvcFam in m_oServiceFamilyList)
            {
                nServiceFamilySize += oSvcFam.GetSize(0);
            }
            // Computed from the list, not from m_nStructureLength, so the two can differ if
            // ServiceFamilyList is changed directly.
            nRetVal = base.GetSize(nDerivedTotalSize + nServiceFamilySize);
            return (nRetVal);
        }

        /// <summary>
        /// adds a service family to the list
        /// </summary>
        /// <param name="svcFam">type of service family</param>
        public void Add(CServiceFamily svcFam)
        {
            m_oServiceFamilyList.Add(svcFam);
            // Keeps the written length in step with the list; changing ServiceFamilyList directly
            // skips this.
            m_nStructureLength += 2;
        }
        /// <summary>
        /// checks if a svc family is supported
        /// </summary>
        /// <param name="ServiceFamily">the service family to find, defined in enum [SvcFamily]</param>
        /// <returns>true if contained, else otherwise</returns>
        public bool IsSvcFamilySupported(SvcFamily ServiceFamily)
        {
            bool bRetVal = false;
            foreach (CServiceFamily oSvcFam in m_oServiceFamilyList)
            {
                if (oSvcFam.ServiceFamilyId == ServiceFamily)
                {
                    bRetVal = true;
                    break;
                }
            }
            return (bRetVal);
        }
        /// <summary>
        /// getsthe service family at this position
        /// </summary>
        /// <param name="nIndex">index in list</param>
        /// <returns>service family, defined in enum [SvcFamily]</returns>
        public SvcFamily GetSvcFamily(int nIndex)
        {
            // Valid indexes run from 0 to Count-1.
            if ((nIndex < 0) || (nIndex >= Count))
            {
                throw new System.ArgumentOutOfRangeException("GetSvcFamily: invalid index " + nIndex.ToString() + ", max=" + Count.ToString());
            }
            return (((CServiceFamily)(m_oServiceFamilyList[nIndex])).ServiceFamilyId);
        }

        #region properties definitions - here we cast explicitly
        /// <summary>
        /// ServiceFamilyList
        /// </summary>
        public System.Collections.ArrayList ServiceFamilyList
        {
            get { return (m_oServiceFamilyList); }
            set { m_oServiceFamilyList = value; }
        }
        /// <summary>
        /// length of list
        /// </summary>
        public int Count
        {
            get { return (m_oServiceFamilyList.Count); }
        }


        #endregion
    }
}
