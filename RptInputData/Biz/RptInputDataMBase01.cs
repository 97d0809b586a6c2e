/*
 * Passes five integer keys to RptInputDataM01.getJoinData and returns its DataTable, building a
 * new data-access object on each call.
 */
using System.Data;
using RptInputData.DAT;

namespace RptInputData.Biz
{
    public class RptInputDataMBase01
    {
        /// <summary>
        /// 取得 RptInputData 的資料
        /// </summary>
        public DataTable getJoinData(
            int tmptsbYear, int tmptsbApplyNo, int tmptsbApplySeq, int tmptsbDecideNo, int
            tmptsbDecideSeq)
        {
            RptInputDataM01 obj = new RptInputDataM01();
            // Keys go through in the same order, and the result is returned without any checks.
            return obj.getJoinData(tmptsbYear, tmptsbApplyNo, tmptsbApplySeq, tmptsbDecideNo, tmptsbDecideSeq);
        }


    }
}
