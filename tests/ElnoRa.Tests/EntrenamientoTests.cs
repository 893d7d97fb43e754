/*
 * Drives the training screens by text commands and checks what each screen prints, with substring
 * and regex asserts. Each test signs in as Martin and taps through the Entrenamiento list, a
 * routine, its day strip, the exercise and series pages, or the exercise encyclopedia. Hacer
 * returns the screen left by its command, and "back" leaves one page, so the order of taps and
 * backs decides which page a later assert reads. The names, series, weights and dates expected
 * here come from the gym server's seeded data.
 */
using Xunit;

namespace ElnoRa.Tests
{
    public class EntrenamientoTests : AppEnMarcha
    {
        /// <summary>
        /// Shared opening for the super-series and timed-series tests: signs in and returns the
        /// Rutina de Hipertrofia page, whose rows those tests check and tap.
        /// </summary>
        string AbrirHipertrofia()
        {
            Ingresar(Martin);
            Hacer("tap Entrenamiento");
            return Hacer("tap Rutina de Hipertrofia");
        }

        [Fact]
        public void PlanDeEntrenamiento_ListaLasRutinasVigentesYMuestraElDiaElegido()
        {
            Ingresar(Martin);
            var lista = Hacer("tap Entrenamiento");
            // The regex checks order as well as content: the general plan, then the current
            // routine with a "Vence el" due date, then the expired one with "Vencio el"; [\s\S]*
            // lets each gap span line breaks. The withdrawn routine must not be listed.
            Assert.Matches(@"Plan General del Gimnasio \| [\s\S]*Rutina de Hipertrofia \| Vence el [\s\S]*Rutina de Inicio \| Vencio el ", lista);
            Assert.DoesNotContain("Rutina Dada de Baja", lista);

            var rutina = Hacer("tap Rutina de Hipertrofia");
            Assert.Contains("Sentadilla | Series: 2 | Repeticiones: 12-10", rutina);
            // LU and MA are day-strip entries, and the curl is in Monday's list only, so these two
            // taps prove the strip changes the day shown.
            Assert.Contains("Curl de biceps | Series: 2 | Repeticiones: 15-12", Hacer("tap LU"));
            Assert.DoesNotContain("Curl de biceps", Hacer("tap MA"));
            // The routine's observation comes out as an alert that starts with the routine's name.
            Assert.Contains("[alerta] Rutina de Hipertrofia: Descansar 48 horas", Hacer("tap Ver Observaciones"));

            var series = Hacer("tap Sentadilla");
            // Series 1 and 2 carry 12 and 10 reps, the same 12-10 that the routine row shows, at
            // 40 and 45 kg.
            Assert.Contains("Serie | 1 | Repeticion | 12 | 40 kg | 1", series);
            Assert.Contains("Serie | 2 | Repeticion | 10 | 45 kg | 1", series);
            // Ver Video opens the exercise page, whose heading and text sections are checked line
            // by line.
            var video = Hacer("tap Ver Video");
            Assert.Contains("== Ejercicio Sentadilla ==", video);
            Assert.Contains("Cuádriceps, glúteos", video);
            Assert.Contains("Pies al ancho de hombros", video);
            Assert.Contains("Levantar los talones", video);
            // The two backs leave the exercise and series pages, and the screen reached carries
            // the PLAN DE ENTRENAMIENTO heading. The Monday tap that follows runs on that screen.
            Hacer("back");
            Assert.Contains("PLAN DE ENTRENAMIENTO", Hacer("back"));
            Hacer("tap LU");
            // Monday's curl row shows the word Moderada where Sentadilla's rows showed a weight in
            // kg.
            Assert.Contains("Serie | 1 | Repeticion | 15 | Moderada", Hacer("tap Curl de biceps"));
        }

        [Fact]
        public void SuperSerie_EsUnaFilaQueAbreSusEjerciciosDelDia()
        {
            // The super series is a single "Ver detalles" row, not an exercise row. Tapping it
            // lists only its own exercises, so Sentadilla from the same day is absent, and its
            // exercises open their own pages.
            Assert.Contains("Super Serie | Ver detalles", AbrirHipertrofia());
            var superSerie = Hacer("tap Super Serie");
            Assert.Contains("== Super Serie ==", superSerie);
            Assert.Contains("Press de banca | Series: 2 | Repeticiones: 12-10", superSerie);
            Assert.Contains("Remo con barra | Series: 2 | Repeticiones: 12-10", superSerie);
            Assert.DoesNotContain("Sentadilla", superSerie);
            Assert.Contains("Pectoral mayor", Hacer("tap Press de banca"));
        }

        [Fact]
        public void SerieCronometrada_MuestraIntervalosYTiempos()
        {
            // Timed series print Intervalos and Tiempos instead of Series and Repeticiones, with
            // times written as minutes' and seconds'' (1'30'' is 90 seconds).
            Assert.Contains("Plancha | Intervalos: 1 | Tiempos: 1'30''", AbrirHipertrofia());
            Assert.Contains("Intervalo | 1 | Tiempo | 1'30'' | 30 | Mantener el abdomen firme", Hacer("tap Plancha"));
        }

        [Fact]
        public void PlanGeneral_MuestraElLunesSinTiraDeDias()
        {
            Ingresar(Martin);
            Hacer("tap Entrenamiento");
            // The general plan shows Monday's exercises with no day strip, so no "LU" appears
            // anywhere, and an exercise set for the other days is absent.
            var plan = Hacer("tap Plan General del Gimnasio");
            Assert.Contains("Estocadas | Series: 2 | Repeticiones: 15-15", plan);
            Assert.Contains("Plancha | Intervalos: 1 | Tiempos: 0'45''", plan);
            Assert.DoesNotContain("Press militar", plan); // every day but Monday
            Assert.DoesNotContain("LU", plan);
            Assert.Contains("Plan sugerido para todos los socios.", Hacer("tap Ver Observaciones"));

            Hacer("back");
            // After back, "show" reads the list again. Plan de Estiramientos is listed with the
            // date seven days ago in dd/MM/yyyy form, not with a due date.
            Assert.Contains("Plan de Estiramientos | " + System.DateTime.Today.AddDays(-7).ToString("dd/MM/yyyy"), Hacer("show"));
            // A plan with no member attached also opens without a day strip.
            var sinSocio = Hacer("tap Plan de Estiramientos");
            Assert.Contains("Estocadas | Series: 1 | Repeticiones: 10", sinSocio);
            Assert.DoesNotContain("LU", sinSocio);
        }

        [Fact]
        public void Enciclopedia_GruposSusEjerciciosYLaPaginaDeUno()
        {
            Ingresar(Martin);
            var grupos = Hacer("tap Enciclopedia de Ejercicios");
            Assert.Contains("ENCICLOPEDIA DE EJERCICIOS", grupos);
            Assert.Contains("Brazos y Hombros", grupos);

            // The encyclopedia goes from group to exercise list to exercise page, and a group
            // lists only its own exercises.
            var piernas = Hacer("tap Piernas");
            Assert.Contains("Sentadilla", piernas);
            Assert.Contains("Estocadas", piernas);
            Assert.DoesNotContain("Press militar", piernas);

            var video = Hacer("tap Estocadas");
            Assert.Contains("== Ejercicio Estocadas ==", video);
            Assert.Contains("Isquiotibiales", video);
            Assert.Contains("Pasar la rodilla delantera", video);
            // Estocadas has no antagonist muscles, so its page leaves that section out.
            Assert.DoesNotContain("Musculos Antagonistas", video);
        }
    }
}
