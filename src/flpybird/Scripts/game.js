// Flappy Bird: kuş tıklama, dokunma veya boşluk tuşuyla kanat çırpar; geçilen her boru bir puan.
// Her puan updateScore(score) ile, her yeni oyun resetScore() ile sayfaya bildirilir.
(function () {
    var canvas = document.getElementById('gameCanvas');
    var ctx = canvas.getContext('2d');
    var W = canvas.width, H = canvas.height, GROUND = H - 40;
    var GAP = 120, PIPE_W = 50, SPEED = 2;
    var bird = { x: 80, y: H / 2, vy: 0, r: 12 }, pipes = [], score = 0, frame = 0, state = 'ready';

    function newGame() {
        bird = { x: 80, y: H / 2, vy: 0, r: 12 };
        pipes = [];
        score = 0;
        frame = 0;
        state = 'playing';
        resetScore();
    }

    function flap() {
        if (state !== 'playing') newGame();
        bird.vy = -6;
    }

    function update() {
        if (state !== 'playing') return;
        bird.vy += 0.35;
        bird.y = Math.max(bird.r, bird.y + bird.vy);
        if (frame++ % 90 === 0) {
            pipes.push({ x: W, top: 40 + Math.random() * (GROUND - GAP - 80), passed: false });
        }
        pipes.forEach(function (p) {
            p.x -= SPEED;
            if (!p.passed && p.x + PIPE_W < bird.x - bird.r) {
                p.passed = true;
                score++;
                updateScore(score);
            }
            if (bird.x + bird.r > p.x && bird.x - bird.r < p.x + PIPE_W &&
                (bird.y - bird.r < p.top || bird.y + bird.r > p.top + GAP)) state = 'over';
        });
        pipes = pipes.filter(function (p) { return p.x + PIPE_W > 0; });
        if (bird.y + bird.r >= GROUND) state = 'over';
    }

    function draw() {
        ctx.fillStyle = '#70c5ce';
        ctx.fillRect(0, 0, W, H);
        ctx.fillStyle = '#3a3';
        pipes.forEach(function (p) {
            ctx.fillRect(p.x, 0, PIPE_W, p.top);
            ctx.fillRect(p.x, p.top + GAP, PIPE_W, GROUND - p.top - GAP);
        });
        ctx.fillStyle = '#ded895';
        ctx.fillRect(0, GROUND, W, H - GROUND);
        ctx.fillStyle = '#fc0';
        ctx.beginPath();
        ctx.arc(bird.x, bird.y, bird.r, 0, 2 * Math.PI);
        ctx.fill();
        ctx.fillStyle = '#000';
        ctx.font = '20px sans-serif';
        ctx.textAlign = 'center';
        ctx.fillText(state === 'playing' ? score : state === 'over' ? 'Oyun bitti! Skor: ' + score : 'Başlamak için tıkla', W / 2, 40);
    }

    function loop() {
        update();
        draw();
        requestAnimationFrame(loop);
    }

    canvas.addEventListener('mousedown', flap);
    canvas.addEventListener('touchstart', function (e) { e.preventDefault(); flap(); });
    document.addEventListener('keydown', function (e) {
        if (e.code === 'Space' && !/INPUT|TEXTAREA/.test(e.target.tagName)) {
            e.preventDefault();
            flap();
        }
    });
    loop();
})();
