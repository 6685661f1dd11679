/*
 * Supplies the MySQL-specific behaviour of the query builder's SQL engine by overriding three
 * members of QueryBuilder.SqlEngine. ScalarFunctions builds a fresh ArrayList of function and
 * operator templates on every call. An extra block of FL-prefixed templates is added only when the
 * static MapValidation.IsAnalystProEdition flag is true at call time. ConvertRelationType handles
 * only the full-join case itself and passes every other relation type to the base class.
 * IsCreateTableAsSupported reports that the engine can emit a create-table-as statement. No state
 * is kept between calls, so the members can be called in any order.
 */
using System;
using System.Collections;
using System.Data;

using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Map;

namespace Quest.Toad.MySQL
{
    /// <summary>
    /// Sealed and marked serializable; it declares no fields of its own, so its serialized state is
    /// whatever the base class carries.
    /// </summary>
    [Serializable]
    public sealed class SqlEngineMySql : QueryBuilder.SqlEngine
	{

		/// <summary>
		/// Empty parameterless constructor; the base class's parameterless constructor runs
		/// implicitly before this body.
		/// </summary>
		public SqlEngineMySql()
		{
		}		

		/// <summary>
		/// Returns an array list of MySQL scalar function strings.
		/// </summary>
		public override ArrayList ScalarFunctions(Quest.Toad.Db.IConnection connection)
		{
            // A new list is created on each call, so a caller that sorts, filters or appends to
            // the result does not change what later calls return.
            ArrayList Functions = new ArrayList();


            // Taken from http://dev.mysql.com/doc/refman/5.0/en/functions.html
            Functions.Add("ABS($X$)");
            // Templates that take arguments name each slot between dollar signs, such as $X$ or
            // $str$; the slot names are plain text inside the string and are not checked here.
            Functions.Add("ACOS($X$)");
            // ADDDATE and ADDTIME both use $expr$ and $days$ slot names, even though the second
            // function works on a time value.
            Functions.Add("ADDDATE($expr$,$days$)");
            Functions.Add("ADDTIME($expr$,$days$)");
            // The AES pair mirrors each other: the decrypt template takes the encrypted string
            // first and the key second, and the encrypt template takes the plain string first and
            // the key second.
            Functions.Add("AES_DECRYPT($crypt_str$,$key_str$)");
            Functions.Add("AES_ENCRYPT($str$,$key_str$)");
            Functions.Add("ASCII($str$)");
            Functions.Add("ASIN($X$)");
            // ATAN2 lists $Y$ before $X$, and there is a space after the comma; the entry is
            // stored exactly as written, including that spacing.
            Functions.Add("ATAN2($Y$, $X$)");
            Functions.Add("ATAN($X$)");
            // AVG is an aggregate, so this list mixes aggregates with row-level functions and does
            // not mark which is which.
            Functions.Add("AVG($expr$)");
            Functions.Add("BENCHMARK($count$,$expr$)");
            // An operator fragment rather than a function call: it has no left operand and a
            // trailing space, so the caller must supply the tested expression before it.
            Functions.Add("BETWEEN $Const1$ AND $Const2$ ");
            Functions.Add("BIN($N$)");
            // A bare keyword with no parentheses and no slots, so consumers cannot assume every
            // entry has the NAME( shape.
            Functions.Add("BINARY");
            // The BIT_AND, BIT_OR and BIT_XOR aggregates each take one $expr$ slot, while
            // BIT_COUNT and BIT_LENGTH take $N$ and $str$.
            Functions.Add("BIT_AND($expr$)");
            Functions.Add("BIT_COUNT($N$)");
            Functions.Add("BIT_LENGTH($str$)");
            Functions.Add("BIT_OR($expr$)");
            Functions.Add("BIT_XOR($expr$)");
            // CAST puts its type after the AS keyword inside the parentheses; CONVERT below puts
            // the type after a comma, so the two entries differ in shape.
            Functions.Add("CAST($expr$ AS $type$)");
            // CEIL and CEILING are kept as separate entries even though the templates are
            // identical apart from the name.
            Functions.Add("CEIL($X$)");
            Functions.Add("CEILING($X$)");
            Functions.Add("CHAR_LENGTH($str$)");
            Functions.Add("CHAR($N$)");
            Functions.Add("CHARACTER_LENGTH($str$)");
            Functions.Add("CHARSET($str$)");
            // COALESCE is shown with three value slots; the template fixes the number of slots
            // shown, not how many arguments the SQL function accepts.
            Functions.Add("COALESCE($value$,$value1$,$value2$)");
            Functions.Add("COERCIBILITY($str$)");
            Functions.Add("COLLATION($str$)");
            Functions.Add("COMPRESS($string_to_compress$)");
            // CONCAT_WS takes the separator as its first slot, ahead of the strings; CONCAT on the
            // next line has only the two string slots.
            Functions.Add("CONCAT_WS($separator$,$str1$,$str2$)");
            Functions.Add("CONCAT($str1$,$str2$)");
            // Empty parentheses mark a function that takes no arguments; the same form is used for
            // the date, time, user and session entries below.
            Functions.Add("CONNECTION_ID()");
            Functions.Add("CONV($N$, $from_base$, $to_base$)");
            Functions.Add("CONVERT_TZ($dt$,$from_tz$,$to_tz$)");
            Functions.Add("CONVERT($expr$,$type$)");
            Functions.Add("COS($X$)");
            Functions.Add("COT($X$)");
            // The DISTINCT form of COUNT is a separate entry placed before the plain form, so both
            // appear in the list.
            Functions.Add("COUNT(DISTINCT $exprt$)");
            Functions.Add("COUNT($expr$)");
            Functions.Add("CRC32($expr$)");
            Functions.Add("CURDATE()");
            Functions.Add("CURRENT_DATE()");
            Functions.Add("CURRENT_TIME()");
            Functions.Add("CURRENT_TIMESTAMP()");
            Functions.Add("CURRENT_USER()");
            Functions.Add("CURTIME()");
            Functions.Add("DATABASE()");
            // DATE_ADD and DATE_SUB put the INTERVAL keyword inside the template, with $expr$ and
            // $unit$ separated by a space rather than a comma.
            Functions.Add("DATE_ADD($date$,INTERVAL $expr$ $unit$)");
            // This entry and the DAY family below end with a trailing space that is kept in the
            // stored string; exact-match lookups on these entries must allow for it.
            Functions.Add("DATE_FORMAT($date$,$format$) ");
            Functions.Add("DATE_SUB($date$,INTERVAL $expr$ $unit$)");
            Functions.Add("DATE($expr$)");
            Functions.Add("DATEDIFF($expr1$,$expr2$)");
            Functions.Add("DAY($date$) ");
            Functions.Add("DAYNAME($date$) ");
            Functions.Add("DAYOFMONTH($date$) ");
            Functions.Add("DAYOFWEEK($date$) ");
            Functions.Add("DAYOFYEAR($date$) ");
            Functions.Add("DECODE($crypt_str$,$pass_str$)");
            Functions.Add("DEFAULT($col_name$)");
            Functions.Add("DEGREES($X$)");
            Functions.Add("DES_DECRYPT($crypt_str$,$key_str$)");
            Functions.Add("DES_ENCRYPT($str$,$key_str$)");
            // ELT and FIELD are shown with three string slots after the leading argument, and
            // INTERVAL below has three after $N$; each template fixes how many slots appear.
            Functions.Add("ELT($N$,$str1$,$str2$,$str3$)");
            Functions.Add("ENCODE($str$,$pass_str$)");
            Functions.Add("ENCRYPT($str$,$salt$)");
            Functions.Add("EXP($X$)");
            Functions.Add("EXPORT_SET($bits$,$on$,$off$)");
            // EXTRACT uses the keyword FROM between its unit and date slots rather than a comma.
            Functions.Add("EXTRACT($unit$ FROM $date$)");
            Functions.Add("FIELD($str$,$str1$,$str2$,$str3$)");
            // FIND_IN_SET is the last unconditional entry before the edition-dependent block, so
            // the FL entries, when present, follow it directly.
            Functions.Add("FIND_IN_SET($str$,$strlist$)");

            // The flag is read on every call, so two calls can return different lists if the flag
            // changes between them; when it is false the list runs straight from FIND_IN_SET to
            // FLOOR.
            if (MapValidation.IsAnalystProEdition)
            {
                // The FL entries all use slot names such as $Argument1$ instead of the short names
                // used by the built-in entries, and each one is added in the letter case written
                // here.
                Functions.Add("FLAbs($Argument1$)");
                Functions.Add("FLCeiling($Argument1$, $Argument2$)"); 
                Functions.Add("FLCombin($Argument1$, $Argument2$)"); 
                Functions.Add("FLDegrees($Argument1$)"); 
                Functions.Add("FLFact($Argument1$)"); 
                Functions.Add("FLFloor($Argument1$, $Argument2$)"); 
                Functions.Add("FLGammaLn($Argument1$)"); 
                Functions.Add("FLGCD($Argument1$, $Argument2$)"); 
                Functions.Add("FLLCM($Argument1$, $Argument2$)"); 
                Functions.Add("FLMod($Argument1$, $Argument2$)");
                Functions.Add("FLPermut($Argument1$, $Argument2$)");
                Functions.Add("FLRadians($Argument1$)");
                Functions.Add("FLTrunc($Argument1$, $Argument2$)");
                // The trigonometric FL entries from here onward take a single $Argument1$ slot.
                Functions.Add("FLACos($Argument1$)");
                Functions.Add("FLACosec($Argument1$)");
                Functions.Add("FLACotan($Argument1$)");
                Functions.Add("FLASec($Argument1$)");
                Functions.Add("FLASin($Argument1$)");
                Functions.Add("FLATan($Argument1$)");
                Functions.Add("FLCos($Argument1$)");
                Functions.Add("FLCosec($Argument1$)");
                Functions.Add("FLCotan($Argument1$)");
                Functions.Add("FLSec($Argument1$)");
                Functions.Add("FLSin($Argument1$)");
                Functions.Add("FLTan($Argument1$)");
                Functions.Add("FLACosech($Argument1$)");
                Functions.Add("FLACosh($Argument1$)");
                Functions.Add("FLACotanh($Argument1$)");
                Functions.Add("FLASech($Argument1$)");
                Functions.Add("FLSinh($Argument1$)");
                Functions.Add("FLATanh($Argument1$)");
                Functions.Add("FLCosech($Argument1$)");
                Functions.Add("FLCosh($Argument1$)");
                Functions.Add("FLCotanh($Argument1$)");
                Functions.Add("FLSech($Argument1$)");
                Functions.Add("FLSinh($Argument1$)");
                Functions.Add("FLTanh($Argument1$)");
                // The cumulative-distribution entries take the point $y$ first, followed by
                // between one and four $ParamX$ slots; the chi-square entry alone uses a $DF$ slot
                // instead.
                Functions.Add("FLCDFBeta($y$, $ParamA$, $ParamB$, $ParamC$, $ParamD$)"); 
                Functions.Add("FLCDFBradford($y$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLCDFBurr($y$, $ParamA$, $ParamB$, $ParamC$, $ParamD$)");
                Functions.Add("FLCDFCauchy($y$, $ParamA$, $ParamB$)"); 
                Functions.Add("FLCDFChi($y$, $ParamA$, $ParamB$, $ParamC$)"); 
                Functions.Add("FLCDFChiSq($y$, $DF$)"); 
                Functions.Add("FLCDFCosine($y$, $ParamA$, $ParamB$)"); 
                Functions.Add("FLCDFErlang($y$, $ParamA$, $ParamB$, $ParamC$)"); 
                Functions.Add("FLCDFExp($y$, $ParamA$, $ParamB$)");
                Functions.Add("FLCDFExtremeLB($y$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLCDFFisk($y$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLCDFFoldedNormal($y$, $ParamA$, $ParamB$)");
                Functions.Add("FLCDFGamma($y$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLCDFGenLogistic($y$, $ParamA$, $ParamB$, $ParamC$)"); 
                Functions.Add("FLCDFGumbel($y$, $ParamA$, $ParamB$)");
                Functions.Add("FLCDFHypSecant($y$, $ParamA$, $ParamB$)");
                Functions.Add("FLCDFInvNormal($y$, $ParamA$, $ParamB$)");
                Functions.Add("FLCDFLaplace($y$, $ParamA$, $ParamB$)");
                Functions.Add("FLCDFLogistic($y$, $ParamA$, $ParamB$)");
                Functions.Add("FLCDFLogNormal($y$, $ParamA$, $ParamB$)");
                Functions.Add("FLCDFMaxwell($y$, $ParamA$)");
                Functions.Add("FLCDFNormal($y$, $ParamA$, $ParamB$)");
                Functions.Add("FLCDFPareto($y$, $ParamA$, $ParamB$)");
                Functions.Add("FLCDFPower($y$, $ParamA$)");
                Functions.Add("FLCDFRayleigh($y$, $ParamA$)"); 
                Functions.Add("FLCDFReciprocal($y$, $ParamA$, $ParamB$)"); 
                Functions.Add("FLCDFSemicircular($y$, $ParamA$, $ParamB$)"); 
                Functions.Add("FLCDFStudentsT($y$, $ParamA$, $ParamB$, $ParamC$)"); 
                Functions.Add("FLCDFTriangular($y$, $ParamA$, $ParamB$, $ParamC$)"); 
                Functions.Add("FLCDFUniform($y$, $ParamA$, $ParamB$)"); 
                Functions.Add("FLCDFWeibull($y$, $ParamA$, $ParamB$, $ParamC$)");
                // The inverse entries mirror the cumulative ones but take $CDF$ as the first slot;
                // the slot counts do not always match, for example FLInvCDFChi has four parameters
                // where FLCDFChi has three.
                Functions.Add("FLInvCDFBeta($CDF$, $ParamA$, $ParamB$, $ParamC$, $ParamD$)");
                Functions.Add("FLInvCDFBradford($CDF$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLInvCDFBurr($CDF$, $ParamA$, $ParamB$, $ParamC$, $ParamD$)");
                Functions.Add("FLInvCDFCauchy($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFChi($CDF$, $ParamA$, $ParamB$, $ParamC$, $ParamD$)");
                Functions.Add("FLInvCDFChiSq($CDF$, $DF$)");
                Functions.Add("FLInvCDFCosine($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFErlang($CDF$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLInvCDFExp($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFExtremeLB($CDF$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLInvCDFFisk($CDF$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLInvCDFFoldedNormal($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFGamma($CDF$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLInvCDFGenLogistic($CDF$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLInvCDFGumbel($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFHypSecant($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFInvNormal($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFLaplace($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFLogistic($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFLogNormal($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFMaxwell($CDF$, $ParamA$)");
                Functions.Add("FLInvCDFNormal($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFPareto($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFPower($CDF$, $ParamA$)");
                Functions.Add("FLInvCDFRayleigh($CDF$, $ParamA$)");
                Functions.Add("FLInvCDFReciprocal($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFSemicircular($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFStudentsT($CDF$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLInvCDFTriangular($CDF$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLInvCDFUniform($CDF$, $ParamA$, $ParamB$)");
                Functions.Add("FLInvCDFWeibull($CDF$, $ParamA$, $ParamB$, $ParamC$)");
                // From here on the FL templates move from single-value math to interpolation and
                // column statistics, taking data columns or arrays as their slots.
                Functions.Add("FLCSInt($Field1$,$Field2$,$InterpVal$)"); 
                Functions.Add("FLLinInt($X1$,$X2$,$Y1$,$Y2$,$InterpVal$)");
                Functions.Add("FLPCAEigen($Row$, $Column$, $Value$)"); 
                Functions.Add("FLCorrel($DataColumn1$, $DataColumn2$)"); 
                Functions.Add("FLCovar($DataColumn1$, $DataColumn2$)"); 
                Functions.Add("FLCovarP($DataColumn1$, $DataColumn2$)"); 
                // Several names from here on are written in lower case, while others in the same
                // group are in mixed case; the list keeps each exactly as written.
                Functions.Add("fldevsq($DataColumn$)"); 
                Functions.Add("flgmean($DataColumn$)"); 
                Functions.Add("flhmean($DataColumn$)"); 
                Functions.Add("FLKurt($DataColumn$)"); 
                Functions.Add("flmean($DataColumn$)"); 
                Functions.Add("flmedian($DataColumn$)"); 
                Functions.Add("FLMode($DataColumn$)");
                Functions.Add("flpercentile($DataColumn$, $PercArg$)"); 
                Functions.Add("FLSkew($DataColumn$)");
                Functions.Add("FLStdDev($DataColumn$)");
                Functions.Add("FLStdDevP($DataColumn$)"); 
                Functions.Add("FLSumProd($DataColumn1$, $DataColumn2$)"); 
                Functions.Add("FLVar($DataColumn$)");
                Functions.Add("FLVarP($DataColumn$)");
                Functions.Add("FLWtMean($DataColumn1$, $DataColumn2$)");
                Functions.Add("FLWtStdev($DataColumn1$, $DataColumn2$)"); 
                Functions.Add("FLWtVar($DataColumn1$, $DataColumn2$)"); 
                // The distance templates take two arrays, except FLMahaDist, which takes matrix,
                // row, column and value slots.
                Functions.Add("FLEuclDist($Array1$,$Array2$)"); 
                Functions.Add("FLMahaDist($MatrixID$,$RowID$,$ColID$,$Value$)"); 
                Functions.Add("FLManhDist($Array1$,$Array2$)"); 
                Functions.Add("FLANOVA($ID$,$Val$)");
                Functions.Add("FLCrossTab($RowID$,$ColID$,$Occurence$)"); 
                // Most test templates take a $STATISTIC$ slot first; FLBinTest and FLFTest do not,
                // and the one- and two-sample t-tests spell it $Statistic$.
                Functions.Add("FLADTest($STATISTIC$,$Array1$)"); 
                Functions.Add("FLBinTest($Argument1$,$Argument2$,$Argument3$,$Argument4$)"); 
                Functions.Add("FLChisqTest($STATISTIC$,$RowID$,$ColID$)"); 
                Functions.Add("FLFTest($Array1$,$Array2$)");
                Functions.Add("FLKSTest1S($STATISTIC$,$Alpha$,$Array1$)");
                Functions.Add("FLKSTest2S($STATISTIC$,$Alpha$,$SampleID$,$Array1$)");
                Functions.Add("FLMWTest($STATISTIC$,$GroupID$,$Array1$)");
                Functions.Add("FLtTest1S($Statistic$,$Hypo$,$Array1$,$Tail$)"); 
                // FLtTest2S has a space after the comma before $Tail$; like the other entries, the
                // string is stored with its spacing unchanged.
                Functions.Add("FLtTest2S($Statistic$,$TestTypeID$,$GroupID$,$Array1$, $Tail$)"); 
                Functions.Add("FLWSRTest($STATISTIC$,$Array1$,$Array2$)"); 
                // The simulation templates take $Seed$ first and then between one and four
                // parameters, following the same distribution names as the cumulative entries
                // above.
                Functions.Add("FLSimBeta($Seed$, $ParamA$, $ParamB$, $ParamC$, $ParamD$)"); 
                Functions.Add("FLSimBradford($Seed$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLSimBurr($Seed$, $ParamA$, $ParamB$, $ParamC$, $ParamD$)");
                Functions.Add("FLSimCauchy($Seed$, $ParamA$, $ParamB$)"); 
                Functions.Add("FLSimChi($Seed$, $ParamA$, $ParamB$, $ParamC$)"); 
                Functions.Add("FLSimChiSq($Seed$, $ParamA$)");
                Functions.Add("FLSimCosine($Seed$, $ParamA$, $ParamB$)"); 
                Functions.Add("FLSimErlang($Seed$, $ParamA$, $ParamB$, $ParamC$)"); 
                Functions.Add("FLSimExp($Seed$, $ParamA$, $ParamB$)");
                Functions.Add("FLSimExtremeLB($Seed$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLSimFisk($Seed$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLSimFoldedNormal($Seed$, $ParamA$, $ParamB$)");
                Functions.Add("FLSimGamma($Seed$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLSimGenLogistic($Seed$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("FLSimGumbel($Seed$, $ParamA$, $ParamB$)");
                Functions.Add("FLSimHypSecant($Seed$, $ParamA$, $ParamB$)");
                // This run of simulation templates switches to all-lowercase names, so a
                // case-sensitive search for "FLSim" will not match these entries.
                Functions.Add("flsiminvnormal($Seed$, $ParamA$, $ParamB$)"); 
                Functions.Add("flsimlaplace($Seed$, $ParamA$, $ParamB$)");
                Functions.Add("flsimlogistic($Seed$, $ParamA$, $ParamB$)"); 
                Functions.Add("flsimlognormal($Seed$, $ParamA$, $ParamB$)");
                Functions.Add("flsimmaxwell($Seed$, $ParamA$)");
                Functions.Add("flsimnormal($Seed$, $ParamA$, $ParamB$)");
                Functions.Add("flsimpareto($Seed$, $ParamA$, $ParamB$)");
                Functions.Add("flsimpower($Seed$, $ParamA$)");
                Functions.Add("flsimrayleigh($Seed$, $ParamA$)"); 
                Functions.Add("flsimreciprocal($Seed$, $ParamA$, $ParamB$)");
                Functions.Add("flsimsemicircular($Seed$, $ParamA$, $ParamB$)");
                Functions.Add("flsimstudentst($Seed$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("flsimtriangular($Seed$, $ParamA$, $ParamB$, $ParamC$)");
                Functions.Add("flsimuniform($Seed$, $ParamA$, $ParamB$)");
                Functions.Add("flsimweibull($Seed$, $ParamA$, $ParamB$, $ParamC$)");
                // The modelling templates take identifier, variable and value slots followed by an
                // option slot, such as cluster count, intercept indicator or threshold.
                Functions.Add("FLKMeans($DimID$,$ObsID$,$DataValue$,$NumOfClusters$,$InitRandom$)"); 
                Functions.Add("FLLinReg($Obs$,$VariableID$,$Value$,$InterceptInd$)"); 
                Functions.Add("FLLogReg($Obs$,$VariableID$,$Value$,$Threshold$)"); 
                // The template with the most slots in the list: eight comma-separated placeholders
                // in a single call.
                Functions.Add("FLHoltWinter($PeriodID$,$SeriesValue$,$Periodicity$,$AlphaLevel$,$AlphaTrend$,$AlphaSeasonality$,$ForecastPeriod$,$SmoothWithAvg$)"); 
                // The two string-distance templates end the edition-dependent block; each takes
                // two string slots.
                Functions.Add("FLJaroDist($String1$,$String2$)"); 
                Functions.Add("FLJaroWinklerDist($String1$,$String2$)"); 
            }
            // The unconditional list resumes here, so these entries are present whatever the
            // edition flag says.
            Functions.Add("FLOOR($X$)");
            Functions.Add("FORMAT($X$, $D$)");
            Functions.Add("FOUND_ROWS()");
            Functions.Add("FROM_DAYS($N$)");
            Functions.Add("FROM_UNIXTIME($unix_timestamp$)");
            Functions.Add("GET_FORMAT($type$,$locale$)");
            // GET_LOCK and the related lock entries (IS_FREE_LOCK, IS_USED_LOCK, RELEASE_LOCK)
            // take a lock name in a $str$ slot.
            Functions.Add("GET_LOCK($str$,$timeout$)");
            // GREATEST and LEAST are each shown with two value slots, and GREATEST spells its
            // first slot with a capital V.
            Functions.Add("GREATEST($Value1$,$value2$)");
            Functions.Add("GROUP_CONCAT($expr$)");
            Functions.Add("HEX($N_or_S$)");
            Functions.Add("HOUR($time$)");
            Functions.Add("IF($expr1$,$expr2$,$expr3$)");
            Functions.Add("IFNULL($expr1$,$expr2$)");
            Functions.Add("INET_ATON($expr$)");
            Functions.Add("INET_NTOA($expr$)");
            Functions.Add("INSERT($str$,$pos$,$len$,$newstr$)");
            Functions.Add("INSTR($str$,$substr$)");
            Functions.Add("INTERVAL($N$,$N1$,$N2$,$N3$)");
            Functions.Add("IS_FREE_LOCK($str$)");
            Functions.Add("IS_USED_LOCK($str$)");
            Functions.Add("ISNULL($expr$)");
            Functions.Add("LAST_DAY($date$)");
            Functions.Add("LAST_INSERT_ID($expr$)");
            Functions.Add("LCASE($str$)");
            Functions.Add("LEAST($value1$,$value2$)");
            Functions.Add("LEFT($str$,$len$)");
            Functions.Add("LENGTH($str$)");
            Functions.Add("LN($X$)");
            Functions.Add("LOAD_FILE($file_name$)");
            Functions.Add("LOCALTIME()");
            Functions.Add("LOCALTIMESTAMP()");
            // LOCATE appears twice, as a two-slot and a three-slot template, so both call forms
            // are offered as separate entries.
            Functions.Add("LOCATE($substr$,$str$)");
            Functions.Add("LOCATE($substr$,$str$,$pos$)");
            Functions.Add("LOG10($X$)");
            Functions.Add("LOG2($X$)");
            Functions.Add("LOG($X$)");
            Functions.Add("LOWER($str$)");
            Functions.Add("LPAD($str$,$len$,$padstr$)");
            Functions.Add("LTRIM($str$)");
            Functions.Add("MAKE_SET($bits$,$str1$,$str2$)");
            Functions.Add("MAKEDATE($year$,$dayofyear$)");
            Functions.Add("MAKETIME($hour$,$minute$,$second$)");
            Functions.Add("MASTER_POS_WAIT($log_name$,$log_pos$,$timeout$)");
            // Two parenthesized groups: the column slots inside MATCH and the search expression
            // inside AGAINST.
            Functions.Add("MATCH ($col1$,$col2$) AGAINST ($expr$)");
            Functions.Add("MAX($expr$)");
            Functions.Add("MD5($str$)");
            Functions.Add("MICROSECOND($expr$)");
            Functions.Add("MID($str$,$pos$,$len$)");
            Functions.Add("MIN($expr$)");
            Functions.Add("MINUTE($time$)");
            Functions.Add("MOD($N$, $M$)");
            Functions.Add("MONTH($date$)");
            Functions.Add("MONTHNAME($date$)");
            Functions.Add("NAME_CONST($name$,$value$)");
            // Like the BETWEEN entry, this is an operator fragment with no left operand and a
            // trailing space; here both bound slots carry the same name.
            Functions.Add("NOT BETWEEN $Const$ AND $Const$ ");
            Functions.Add("NOW()");
            Functions.Add("NULLIF($expr1$,$expr2$)");
            Functions.Add("OCT($N$)");
            Functions.Add("OCTET_LENGTH($str$)");
            Functions.Add("OLD_PASSWORD($str$)");
            Functions.Add("ORD($str$)");
            Functions.Add("PASSWORD($str$)");
            Functions.Add("PERIOD_ADD($P$,$N$)");
            Functions.Add("PERIOD_DIFF($P1$,$P2$)");
            Functions.Add("PI()");
            // POSITION separates its two slots with the keyword IN rather than a comma.
            Functions.Add("POSITION($substr$ IN $str$)");
            Functions.Add("POW($X$, $Y$)");
            Functions.Add("POWER($X$, $Y$)");
            Functions.Add("QUARTER($date$)");
            Functions.Add("QUOTE($str$)");
            Functions.Add("RADIANS($X$)");
            Functions.Add("RAND($X$)");
            // An infix template that starts with a slot, so the entry does not begin with a
            // function name; RLIKE and SOUNDS LIKE below use the same shape.
            Functions.Add("$expr$ REGEXP $pat$");
            Functions.Add("RELEASE_LOCK($str$)");
            Functions.Add("REPEAT($str$,$count$)");
            Functions.Add("REPLACE($str$,$from_str$,$to_str$)");
            Functions.Add("REVERSE($str$)");
            Functions.Add("RIGHT($str$,$len$)");
            Functions.Add("$expr$ RLIKE $pat$");
            Functions.Add("ROUND($X$)");
            Functions.Add("ROW_COUNT()");
            Functions.Add("RPAD($str$,$len$,$padstr$)");
            Functions.Add("RTRIM($str$)");
            Functions.Add("SCHEMA()");
            Functions.Add("SEC_TO_TIME($seconds$)");
            Functions.Add("SECOND($time$)");
            Functions.Add("SESSION_USER()");
            Functions.Add("SHA($str$)");
            Functions.Add("SHA1($str$)");
            Functions.Add("SIGN($X$)");
            Functions.Add("SIN($X$)");
            Functions.Add("SLEEP($duration$)");
            Functions.Add("SOUNDEX($str$)");
            Functions.Add("$expr1$ SOUNDS LIKE $expr2$");
            Functions.Add("SPACE($N$)");
            Functions.Add("SQRT($X$)");
            Functions.Add("STD($expr$)");
            Functions.Add("STDDEV_POP($expr$)");
            Functions.Add("STDDEV_SAMP($expr$)");
            Functions.Add("STDDEV($expr$)");
            Functions.Add("STR_TO_DATE($str$,$format$)");
            Functions.Add("STRCMP($expr1$,$expr2$)");
            Functions.Add("SUBDATE($expr$,$days$)");
            // SUBSTR and SUBSTRING are offered only in the two-slot form with $pos$; unlike
            // LOCATE, there is no extra entry with a length slot.
            Functions.Add("SUBSTR($str$,$pos$)");
            Functions.Add("SUBSTRING_INDEX($str$,$delim$,$count$)");
            Functions.Add("SUBSTRING($str$,$pos$)");
            Functions.Add("SUBTIME($expr1$,$expr2$)");
            Functions.Add("SUM($expr$)");
            Functions.Add("SYSDATE()");
            Functions.Add("SYSTEM_USER()");
            Functions.Add("TAN($X$)");
            Functions.Add("TIME_FORMAT($time$,$format$)");
            Functions.Add("TIME_TO_SEC($time$)");
            Functions.Add("TIME($expr$)");
            Functions.Add("TIMEDIFF($expr1$,$expr2$)");
            Functions.Add("TIMESTAMP($expr$)");
            // TIMESTAMPADD and TIMESTAMPDIFF take the unit as the first slot, unlike DATE_ADD,
            // which puts the unit after INTERVAL and the amount.
            Functions.Add("TIMESTAMPADD($unit$,$interval$,$datetime_expr$)");
            Functions.Add("TIMESTAMPDIFF($unit$,$datetime_expr1$,$datetime_expr2$)");
            Functions.Add("TO_DAYS($date$)");
            Functions.Add("TRIM($str$)");
            Functions.Add("TRUNCATE($X$, $D$)");
            Functions.Add("UCASE($str$)");
            Functions.Add("UNCOMPRESS($string_to_uncompress$)");
            Functions.Add("UNCOMPRESSED_LENGTH($compressed_string$)");
            Functions.Add("UNHEX($str$)");
            Functions.Add("UNIX_TIMESTAMP($date$)");
            Functions.Add("UPPER($str$)");
            Functions.Add("USER()");
            Functions.Add("UTC_DATE()");
            Functions.Add("UTC_TIME()");
            Functions.Add("UTC_TIMESTAMP()");
            Functions.Add("UUID()");
            Functions.Add("VALUES($col_name$)");
            Functions.Add("VAR_POP($expr$)");
            Functions.Add("VAR_SAMP($expr$)");
            Functions.Add("VARIANCE($expr$)");
            Functions.Add("VERSION()");
            // WEEK is the only week entry with a $mode$ slot; WEEKDAY, WEEKOFYEAR and YEARWEEK
            // take only a date.
            Functions.Add("WEEK($date$,$mode$)");
            Functions.Add("WEEKDAY($date$)");
            Functions.Add("WEEKOFYEAR($date$)");
            Functions.Add("YEAR($date$)");
            Functions.Add("YEARWEEK($date$)");


            // Entries come back in the order they were added, so callers showing the list see this
            // sequence unless they sort it.
            return Functions;
		}


        /// <summary>
        /// Only the full-join case gets MySQL-specific text; every other RelationType value goes to
        /// the base conversion unchanged.
        /// </summary>
        public override string ConvertRelationType(RelationType type)
        {
            // Compares with the enum value on the left; since RelationType is an enum, there is no
            // null case to handle.
            if (RelationType.FullJoin == type)
            {
                // MySQL has no FULL JOIN syntax, so the text passed here is a block comment
                // telling the reader to rewrite with UNION, then a newline, then plain JOIN.
                // GetString is called with this class's type and that text, and whatever it
                // returns is placed where the join keyword would go.
                return Toad.Util.Global.GetString(typeof(SqlEngineMySql), "/* Full joins must be rewritten using UNION. */ \nJOIN");
            }
            else
            {
                // Delegating keeps the base class's mapping for inner, left, right and any other
                // relation types, so changes there also apply to MySQL.
                return base.ConvertRelationType(type);
            }
        }	

		/// <summary>
		/// Returns true for every connection without checking it, so callers will always take the
		/// create-table-as path for this engine.
		/// </summary>
		public override bool IsCreateTableAsSupported(Toad.Db.IConnection connection)
		{
            // MySQL accepts a CREATE TABLE statement built from a SELECT, which is the case this
            // answer enables.
            return true;
		}
	}
}
