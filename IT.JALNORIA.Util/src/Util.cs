/*
 * Provides static helpers for plane survey computations, with angles in gon (400 per turn) or in
 * radians. daRadiantiAGradi and dagac convert between a packed DD.MMSS sexagesimal value and gon.
 * angdircarto, angdir and angdor give the bearing from a start point to a target, measured from
 * the +y axis toward +x, plus the distance between them; angdircarto and angdor also give a scale
 * factor built from the Costanti curvature terms. adjang, adjangp and anomalia fold angles into
 * one turn, intav intersects two bearing rays, and riordino and pfcompleto rework indices and
 * point names.
 */
using System;


namespace IT.JALNORIA.Util
{
    public class Util
    {
        //Imposta il numero massimo di stazioni ripetute nel processamento Pratica
        public const int MAXRIPETIZIONESTAZIONE = 9; //9
        //Imposta il numero massimo di stazioni rip. nel processamento Pratica
        public const int MAXSTAZIONIRIPETUTE = 100;
        //Imposta il numero massimo di stazioni nel processamento Pratica (19 fogli FI)
        public const int MAXNUMEROSTAZIONI = 300;
        //Imposta numero max punti if. nel processamento Pratica (19 fogli FI)
        public const int MAXNUMEROPUNTIFIDUCIALI = 200;
        //Imposta il numero massimo di vertici nel processamento Pratica
        public const int MAXNUMEROVERTICI = 1000; 
        //Imposta il numero massimo di orientamenti per  poligonale nel processamento Pratica
        public const int MAXNRORIENTPERPOLIGONALE = 5;

        public const int EST_MEDIA_INF = 600000;
        public const int EST_MEDIA_SUP = 800000;




        /// <summary>
        /// Despite its name, reads ang as DD.MMSS and returns gon: for 41.552551, primo=41,
        /// secondo=55 and terzo=25.51, giving (41+55/60+25.51/3600)/0.9 ≈ 46.581948. Rounding to
        /// six places keeps float error out of the seconds digits.
        /// </summary>
        public static double daRadiantiAGradi(double ang)
        {

            double primo, secondo, terzo, centesimi;

            primo = Math.Floor(ang);
            centesimi = Math.Round(ang * 100.0, 6);
            secondo = Math.Floor(centesimi) - primo * 100.0;
            terzo = (centesimi - Math.Floor(centesimi)) * 100.0;
            return ((primo + secondo/60.0 + terzo/3600.0)/0.9);

        }

        /// <summary>
        /// Inverse of daRadiantiAGradi: gon times 0.9 gives decimal degrees, which are packed back
        /// as DD.MMSS, so 46.581948 becomes 41.923753°, then 41°55'25.51", then 41.552551.
        /// </summary>
        public static double dagac(double ang)
        {
            double primo, secondo, terzo; double t;

            t = ang * 0.9;		/* passo a double sessagesimali */

            primo = Math.Floor(t);

            terzo = (t - primo) * 3600.0;
            secondo = Math.Floor(terzo / 60.0);
            terzo = terzo - secondo * 60.0;

            return (primo + secondo / 100.0 + terzo / 10000.0);

        }

        /// <summary>
        /// Dividing by the larger magnitude keeps cb/ca at most 1, so squaring it cannot overflow;
        /// when both inputs are zero it returns 0.
        /// </summary>
        public static double hypot( double a, double b)
        {
            double	ca, cb;
			
            ca = Math.Abs(a);
            cb = Math.Abs(b);
            if (ca < cb) swap(ref ca,ref cb);
            if (ca == 0) return 0;
            cb = cb/ca;
            return ca * Math.Sqrt( 1 + cb*cb );

        }

        //anomalia : riporta un angolo nel range 0-400
        public static double anomalia(Double ang)
        {
            double	ris=ang;

            int	zero = 0;
            int	quat = 400;

            // Adds or removes one turn per pass until the angle lies in [0,400), so 450 becomes 50
            // and -30 becomes 370; large magnitudes take many passes.
            while(! ((ris >= zero) && (ris < quat) ) )
            {
                if (ris < zero) ris = ris + quat;
                if (ris >= quat) ris= ris - quat;
            } 

            return ris;
        }

        /// <summary>
        /// Returns the bearing from (xs,ys) to (xt,yt) in gon, sets dz to their distance and sets m
        /// to a scale factor computed from the two x coordinates.
        /// </summary>
        public static double angdircarto(Double xs, Double ys, Double xt, Double yt,ref Double dz,ref Double m)
        {

            double	dx, dy,fs;
            double AA, radice, dan;

            dx = xt - xs;
            fs=Math.Abs(xs);
            dy = yt - ys;

            AA = Math.Pow(dx,2) + Math.Pow(dy,2);

            dz =Math.Sqrt(AA);
            // Uses the half-angle form tan(θ/2)=dx/(dy+dz). dy+dz is zero only when the target
            // lies straight along -y or the points coincide, and both cases keep π.
            radice = dy + dz;

            dan = Math.PI;   /* t.f.ang = PIGRECO/2-PIGRECO/2 = 0  */

            if (radice != 0)   /*tang(ang/2=dx/dy+dz*/
                dan = 2* Math.Atan(dx/radice);

            if (dan < 0.0) dan = dan + 2*Math.PI;

            #region  valutazione fattore di scala

            m=1;
            // |xs| picks the x origin (500000 or 2520000) for both points. m is then
            // k(1+(a²+ab+b²)/(6k²·RO·granN)), with a and b the two offsets and k=0.9996.
            if(fs < Costanti.FUSO_OVEST)
            {
                m = Math.Pow(xs-500000.0,2) +
                    (xs- 500000.0)*(xt-500000.0)+
                    Math.Pow(xt-500000.0,2)   ;
            }
            else
            {
                m=Math.Pow(xs-2520000.0,2) +
                    (xs-2520000.0)*(xt-2520000.0) +
                    Math.Pow(xt-2520000.0, 2)   ;
            }


            m = m/(Math.Pow(0.9996,2)*6*Costanti.RO * Costanti.granN);  // granN:=granN =  granN var globale
            m=m+1;
            m=m*0.9996;

            #endregion

            // Converted to gon only here; angdir and angdor return radians.
            dan= dan * Costanti.RGC ;

            return dan;

        }

        /// <summary>
        /// Returns radians in [0,2π), with dz as the distance, cd=dy/dz² and sd=dx/dz². Coincident
        /// points return 0 and zero every output.
        /// </summary>
        public static double angdir(Double xs, Double ys, Double xt, Double yt,ref Double dz,ref Double cd,ref Double sd)
        {

            double dx, dy, r, ang, radice;

            dx = xt - xs;
            dy = yt - ys;
            if (dx == 0 && dy == 0)
            {
                dz = 0.0;
                cd = 0.0;
                sd = 0.0;
                ang = 0.0;
                return ang;
            }

            r = dx * dx + dy * dy;
            dz = Math.Sqrt(r);
            radice = dy + dz;
            ang = Math.PI;   /* t.f.ang = PIGRECO/2-PIGRECO/2 = 0  */

            if (radice != 0) /*tang(ang/2=dx/dy+dz*/
                ang = 2 * Math.Atan(dx / radice);

            if (dz >=0)
            {
                cd = Math.Cos(ang) / dz;
                sd = Math.Sin(ang) / dz;
            }
            else
            {
                cd = 0.0; sd = 0.0; ang = 0.0;
            } 

            if (ang < 0.0) ang = ang + 2 * Math.PI;
            return ang;

        }

        /// <summary>
        /// Folds ang into [0,param) by removing whole multiples of param: ang=-1 with param=2π
        /// gives d=-1 and a result of 2π-1 ≈ 5.283.
        /// </summary>
        public static double adjang( Double ang , double param)
        {

            double	d ;

            d = Math.Floor(ang / param);	/* messo a 0 ricera paragrafo */
            ang = ang/param - d;
            ang = ang * param;
            if (ang < 0.0) ang = ang + param;
            return ang;
        }


        public static double adjangp( double dan )
        {

            double ris=dan;

            // Loop form of adjang for a turn of 2π, adding or removing one turn per pass.
            while( (0 > ris ) || ( ris >= 2* Math.PI) )
            {
                if (ris < 0) ris = ris + 2*Math.PI;
                if (ris >= 2* Math.PI) ris = ris - 2*Math.PI;
            }

            return ris;
        }

        /// <summary>
        /// Like angdir, returns radians in [0,2π) with dz, cd and sd, and also sets the scale
        /// factor m. When npfvalidi is below 2, m depends only on Emedia and rifcart; otherwise it
        /// depends on xs and xt, as in angdircarto.
        /// </summary>
        public static double angdor(Double xs, Double ys, Double xt, Double yt,
            ref Double dz,ref Double cd,ref Double sd, ref Double m, char rifcart,
            int npfvalidi, Double Emedia)
        {
            double dx, dy, dan;
            double fs;

            fs=Math.Abs(xs);
            dx = xt - xs;
            dy = yt - ys;

            dz = Util.hypot(dx , dy);

            double Rad = dy + dz;
            dan = Math.PI;   /* t.f.ang = PIGRECO/2-PIGRECO/2 = 0  */

            if ( Rad != 0) /*tang(ang/2=dx/dy+dz*/
                dan = 2 * Math.Atan(dx / Rad);

            if ( dz > 0 )
            {
                cd = Math.Cos(dan) / dz;
                sd = Math.Sin(dan) / dz;
            }
            else
            {
                // For coincident points, dividing by a zero distance is avoided by zeroing the
                // direction terms and the angle.
                cd = 0.0; sd = 0.0; dan = 0.0;
            } 

            if (dan < 0.0) dan = dan + 2 * Math.PI;

            #region valutazione fattore di scala

            m = 1;

            if(npfvalidi < 2)
            {
                // 'C' uses Emedia and the bearing's cosine. 'G' uses Emedia's offset from an
                // origin chosen by comparing Emedia with FUSO_OVEST. Any other rifcart keeps m=1.
                switch (rifcart) 
                {
                    case 'C':
                        m = ( Math.Pow(Emedia,2) * Math.Pow(Math.Cos(dan),2) )/(2 * Costanti.RO * Costanti.granN) + 1;
                        break;
                    case 'G':
                        if(Emedia < Costanti.FUSO_OVEST)
                        {
                            m = (Math.Pow(Emedia-500000.0,2) / 
                                (Math.Pow(0.9996,2)*2*Costanti.RO*Costanti.granN) + 1) * 0.9996;
                        }
                        else
                        {
                            m = (Math.Pow(Emedia-2520000.0,2) / 
                                (Math.Pow(0.9996,2)*2*Costanti.RO*Costanti.granN) + 1) * 0.9996;
                        }

                        break;
                }
                // Returns early so the two-point formula below does not overwrite m.
                return dan;
            }

            if(fs < Costanti.FUSO_OVEST)
            {
                m     = Math.Pow(xs-500000.0,2) +
                    (xs- 500000.0)*(xt-500000.0)+
                    Math.Pow(xt-500000.0,2)   ;
            }
            else
            {
                m     =Math.Pow(xs-2520000.0,2) +
                    (xs-2520000.0)*(xt-2520000.0) +
                    Math.Pow(xt-2520000.0, 2)   ;
            }

            m = m/(Math.Pow(0.9996,2)*6*Costanti.RO * Costanti.granN);
            m = m + 1;
            m = m * 0.9996;
            #endregion

            return dan;
        }
         
        public static void swap( ref int v1, ref int v2)
        {
            int v3;
            v3 = v1;
            v1 = v2;
            v2 = v3;
            return ;
        }

        public static void swap( ref Double v1, ref Double v2)
        {
            Double v3;
            v3 = v1;
            v1 = v2;
            v2 = v3;
            return ;
        }

        /// <summary>
        /// Maps index k into a list with items removed by subtracting one for each of the first esc
        /// entries of esclusi that are below k: k=5 with esclusi [1,7,3] gives 3. esc must not
        /// exceed esclusi.Count.
        /// </summary>
        public static int riordino ( int k,int esc,System.Collections.Generic.List<int> esclusi )
        {
            int i = 0;
            int riordino=k;

            for(i=0;i< esc;i++)
                if (k > esclusi[i]) riordino = riordino - 1;

            return riordino;

        }

        /// <summary>
        /// Intersects the ray from A on bearing fap with the ray from B on bearing fbp, both in gon
        /// from +y toward +x. Returns false when the bearings are within 0.05 rad of parallel or
        /// opposite, or when the crossing lies behind either start; otherwise x and y receive the
        /// crossing point.
        /// </summary>
        public static bool intav( double xa, double ya, double fap, double xb, double yb, double fbp, ref double x, ref double y )
        {

            double t;
            double u;
            double v;

            fap = fap / Costanti.RGC;
            fbp = fbp / Costanti.RGC;
			
            fap = Util.adjang(fap, ( Costanti.PI * 2));
            fbp = Util.adjang(fbp, ( Costanti.PI * 2));

            if ( Math.Abs( Math.Sin( fap - fbp ) ) <= Math.Sin( 0.05 ) ) 
                return false;
			
            v = Math.Sin(fbp) * Math.Cos(fap) - Math.Cos(fbp) * Math.Sin(fap);
            if ( v == 0.0 )	
                return false;
			
            // t and u are the distances along A's and B's rays to the crossing, found by Cramer's
            // rule with determinant v.
            t= ((xa-xb) * (Math.Cos(fbp)) + (yb-ya) * (Math.Sin(fbp)))
                /v;  
            if ( t <= 0.0 ) 	return false;

            u=((xa-xb) * Math.Cos(fap) + (yb-ya) * Math.Sin(fap))/ v;   
            if ( u <= 0.0 ) 	return false;


            x=(xa * Math.Sin(fbp) * Math.Cos(fap) - 
                (xb * Math.Cos(fbp) + (ya-yb) * Math.Sin(fbp)) * Math.Sin(fap))/ v;  
            y=(((xa-xb) * (Math.Cos(fbp)) + yb *  Math.Sin(fbp)) * Math.Cos(fap)
                - ya * Math.Cos(fbp) * Math.Sin(fap)) /v;    
            return true;

        }

        /// <summary>
        /// Completes a name that starts with PF: a lone name gets /centinaia as four zero-padded
        /// digits, and any name with fewer than three /-parts then gets /comune. With centinaia 5
        /// and comune A123, PF12 becomes PF12/0005/A123 and PF12/0003 becomes PF12/0003/A123; a
        /// name with three parts stays as is.
        /// </summary>
        public static String pfcompleto( String nome, int centinaia, String comune )
        {
            String nome1=nome;
            if ( (nome.Length > 1 ) && ( nome.StartsWith("PF") ) )
            {
                Array array;
                char[] punt = {'/'};

                array = nome.Split(punt); 
				

                if (array.Length == 1)
                {
                    nome1 = nome1 + "/" + ((10000 + centinaia).ToString()).Substring(1,4) ;
                }
                // array was split before the first append, so a lone name also passes this test
                // and gains both parts.
                if (array.Length < 3)
                {
                    nome1 = nome1 + "/" + comune ;
                }	

            }
            return nome1;
        }

    }
}
