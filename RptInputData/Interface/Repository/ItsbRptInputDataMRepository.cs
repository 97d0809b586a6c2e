/*
 * Declares the data access the service uses for tsbRptInputDataM entities: a select shaped by
 * three text arguments, plus insert, update and delete, each returning an int.
 */
using System.Collections.Generic;
using RptInputData.Domain;

namespace RptInputData.Interface.Repository
{
    public interface ItsbRptInputDataMRepository
    {
        IEnumerable<tsbRptInputDataM> SelectAnyData(string pSELECT, string pWHERE, string pORDER);
        int Insert(tsbRptInputDataM pEntity);
        int Update(tsbRptInputDataM pEntity, string pSET, string pWHERE);
        int Delete(tsbRptInputDataM pEntity, string pWHERE);
    }
}
